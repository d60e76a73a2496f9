/*
 * Makes a sprite group act as a hold button. While enabled, it listens to EasyTouch down, up and
 * cancel events for touches that picked this GameObject. A press sets kIsPress and full opacity; a
 * release or cancel clears kIsPress and dims the sprites.
 */
using UnityEngine;

public class UITouchButton : UITouchControl
{
	[HideInInspector]
	public bool kIsPress;

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	private void OnEnable()
	{
		EasyTouch.On_TouchDown += OnTouchStart;
		EasyTouch.On_TouchUp += OnTouchEnd;
		EasyTouch.On_Cancel += OnTouchEnd;
		SetActive(false);
	}

	private void OnDisable()
	{
		// Unsubscribing here pairs with OnEnable, so repeated enabling never stacks duplicate
		// handlers.
		EasyTouch.On_TouchDown -= OnTouchStart;
		EasyTouch.On_TouchUp -= OnTouchEnd;
		EasyTouch.On_Cancel -= OnTouchEnd;
	}

	public void OnTouchStart(Gesture gesture)
	{
		if (gesture.pickObject != gameObject)
		{
			return;
		}
		SetActive(true);
		kIsPress = true;
	}

	public void OnTouchEnd(Gesture gesture)
	{
		if (gesture.pickObject != gameObject)
		{
			return;
		}

		SetActive(false);
		kIsPress = false;
	}
}
