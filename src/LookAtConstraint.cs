/*
 * Its per-frame update has an empty body, so it does no work.
 */
using UnityEngine;

public class LookAtConstraint : MonoBehaviour
{
	void Update ()
	{
	}
}
