/*
 * Fits this camera's viewport to the screen rectangle spanned by two world markers, as seen by a
 * source camera that defaults to the main camera. It runs in edit mode too, scales orthographic
 * size by the rect's height, and disables the camera while the top-left marker is inactive.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();

		if (sourceCamera == null)
		{
			sourceCamera = Camera.main;
		}
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 topLeftPos = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 bottomRightPos = sourceCamera.WorldToScreenPoint(bottomRight.position);

				// Converts pixels to normalized viewport values, taking y from bottomRight because
				// screen y grows upward. On a 1000x500 screen, corners at (100,400) and (500,100)
				// give a rect of 0.1, 0.2, 0.4, 0.6.
				Rect rect = new Rect(topLeftPos.x / Screen.width,
					bottomRightPos.y / Screen.height,
					(bottomRightPos.x - topLeftPos.x) / Screen.width,
					(topLeftPos.y - bottomRightPos.y) / Screen.height);

				float size = fullSize * rect.height;

				if (rect != mCam.rect)
				{
					mCam.rect = rect;
				}

				if (mCam.orthographicSize != size)
				{
					mCam.orthographicSize = size;
				}

				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
