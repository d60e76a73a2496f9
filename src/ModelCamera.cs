/*
 * Awake stores the most recently awakened instance in Instance and sets kInstanceDone.
 */
using UnityEngine;

public class ModelCamera : SequenceController {
	public static ModelCamera Instance = null;
	
	void Awake ()
	{
		Instance = this;
		kInstanceDone = true;
	}
}
