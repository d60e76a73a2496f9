using UnityEngine;

/// <summary>
/// Holds one number on a UI object for other scripts to read.
/// </summary>
public class UIData : MonoBehaviour
{
	public int kNumber;

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
