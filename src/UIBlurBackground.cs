using UnityEngine;

public class UIBlurBackground : MonoBehaviour
{
	private UITexture mBlurTexture;
	private float mCurBlurValue = 0.0f;

	// Use this for initialization
	private void Awake()
	{
		mBlurTexture = GetComponent<UITexture>();
		mBlurTexture.material.SetFloat("_Size", 0);
	}

	// Update is called once per frame
	private void Update()
	{
		// Material values apply only once NGUI has built a draw call with its own material copy.
		if (mBlurTexture.drawCall == null)
		{
			return;
		}

		if (mBlurTexture.drawCall.dynamicMaterial == null)
		{
			return;
		}

		if (mCurBlurValue >= 0.1f)
		{
			return;
		}
		mCurBlurValue += Time.deltaTime;
		// Ramps over 0.1 seconds: at 0.05 s _Size is 5 and _Vibrancy 0.125; the frame that passes
		// 0.1 s writes the end values, which then stay.
		if (mCurBlurValue > 0.1f)
		{
			mCurBlurValue = 0.1f;
		}

		float blurValue = (mCurBlurValue / 0.1f);
		mBlurTexture.drawCall.dynamicMaterial.SetFloat("_Size", blurValue * 10);
		mBlurTexture.drawCall.dynamicMaterial.SetFloat("_Vibrancy", blurValue * 0.25f);
	}

	/// <summary>
	/// Zeroes the blur so the next showing ramps up again from clear.
	/// </summary>
	public void Reset()
	{
		mCurBlurValue = 0.0f;
		mBlurTexture.material.SetFloat("_Size", 0);
		mBlurTexture.material.SetFloat("_Vibrancy", 0);
	}
}
