/*
 * Shakes the local rotation with random pitch and yaw that fade linearly to zero over the given
 * duration. Play restarts the Shake coroutine, which resets the rotation to identity before and
 * after its loop.
 */
using System.Collections;
using UnityEngine;

public class ShakeAnimation : MonoBehaviour
{
	public bool smooth;
	public float smoothAmount = 5f;

	float shakeAmount;
	float shakeDuration;
	float shakePercentage;
	float startAmount;
	float startDuration;

	bool isRunning;
		

	public void Play(float amount, float duration)
	{
		shakeAmount = amount;
		startAmount = amount;
		shakeDuration = duration;
		startDuration = duration;

		// Stops any shake already running, so only one coroutine drives the rotation.
		StopAllCoroutines();
		StartCoroutine(Shake());
	}

	IEnumerator Shake()
	{
		isRunning = true;
		transform.localRotation = Quaternion.identity;

		while (shakeDuration > 0.01f)
		{
			Vector3 rotationAmount = Random.insideUnitSphere * shakeAmount;// amount a little each frame
			rotationAmount.z = 0;   // Don't change the Z; it looks funny.

			shakePercentage = shakeDuration / startDuration;

			// Amount 10 over 1 second falls to about 5 at the halfway point. The offset above
			// still uses the previous frame's amount.
			shakeAmount = startAmount * shakePercentage; // set amount to 0 when duration is 0
			shakeDuration -= Time.deltaTime;

			if(smooth)
				transform.localRotation 
					= Quaternion.Lerp(transform.localRotation, Quaternion.Euler(rotationAmount), Time.deltaTime * smoothAmount);
			else
				transform.localRotation = Quaternion.Euler(rotationAmount);
				
			yield return null;
		}

		transform.localRotation = Quaternion.identity;
		isRunning = false;
	}
}
