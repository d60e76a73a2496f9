using UnityEngine;

public class UITouchControl : MonoBehaviour
{
	private UISprite[] mSprites;

	private void Awake()
	{
		mSprites = GetComponentsInChildren<UISprite>();
		// The controller layer is the layer EasyTouch picks against for these buttons.
		gameObject.layer = StageDef.LAYER_CONTROLLER;
	}

	/// <summary>
	/// Active sprites are opaque; inactive ones drop to 35% alpha.
	/// </summary>
	public void SetActive(bool _act)
	{
		for (int index = 0; index < mSprites.Length; index++)
		{
			Color color = mSprites[index].color;
			if (_act)
			{
				color.a = 1.0f;
			}
			else
			{
				color.a = 0.35f;
			}
			mSprites[index].color = color;
		}
	}
}
