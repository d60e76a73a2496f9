/*
 * Places a distance-labelled marker in UI space for a fixed world position. Play sets the icon
 * type, which chooses a vertical screen offset and a distance deduction, and starts per-frame
 * updates. While the bus is within StageDef.CULL_ICON_RANGE and the point projects on screen, the
 * icon and label show the whole metres left. Once the bus is out of range, Respawn and SpeedBump
 * icons remove their tracked item from the list given to SetTracking and deactivate; BusStop icons
 * only hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIIconUnit : MonoBehaviour
{
	/// <summary>
	/// None (-1) is the value before any Play.
	/// </summary>
	public enum Type { None = -1, BusStop, Respawn, SpeedBump }

	private UISprite mIcon;
	private UILabel mLabel;
	private Vector3 mTargetPos;
	/// <summary>
	/// These lists belong to the caller; this unit removes its own target from them when it
	/// expires.
	/// </summary>
	private List<CurvePoint> mCurvePointUsedlist;
	private List<SpeedBump> mSpeedBumpUsedlist;
	private CurvePoint mTargetCurvePoint;
	private SpeedBump mTargetSpeedBump;
	private Type mIconType = Type.None;
	private bool mIsPlay = false;

	[HideInInspector]
	public float kDistToCamera;

	private float mScreenOffset;
	private float mDistOffSet;

	private void Awake()
	{
		mIcon = transform.Find("Icon").GetComponent<UISprite>();
		mLabel = transform.Find("Label").GetComponent<UILabel>();
	}

	// Use this for initialization
	private void Start()
	{
	}

	// Update is called once per frame
	private void Update()
	{
		if (!mIsPlay)
		{
			return;
		}

		ScreenPosUpdate();
	}

	public void SetTracking(List<CurvePoint> _list, CurvePoint _pt)
	{
		mCurvePointUsedlist = _list;
		mTargetCurvePoint = _pt;
	}

	public void SetTracking(List<SpeedBump> _list, SpeedBump _sb)
	{
		mSpeedBumpUsedlist = _list;
		mTargetSpeedBump = _sb;
	}

	public void Play(Type _type, Vector3 _pos)
	{
		gameObject.SetActive(true);
		mIsPlay = true;
		mTargetPos = _pos;
		mIconType = _type;
		switch (mIconType)
		{
			case Type.BusStop:
				// mScreenOffset lifts the icon in UI world units; mDistOffSet is subtracted from
				// the shown distance.
				mScreenOffset = 0.35f;
				mDistOffSet = 0.0f;
				break;
			case Type.SpeedBump:
				mScreenOffset = 0.15f;
				mDistOffSet = 5.0f;
				break;
			case Type.Respawn:
				mScreenOffset = 0.0f;
				mDistOffSet = 0.0f;
				break;
		}
		ScreenPosUpdate();
	}

	private void ScreenPosUpdate()
	{
		// Does nothing until the stage UI root exists, since its camera is needed for placement.
		if (StageUIRoot.Instance == null)
		{
			return;
		}

		if (Vector3.Distance(BusController.Instance.transform.position, mTargetPos) < StageDef.CULL_ICON_RANGE)
		{
			Vector3 viewPos = StageCamera.Instance.kCamera.WorldToScreenPoint(mTargetPos);
			if (viewPos.x > Screen.width || viewPos.y > Screen.height || viewPos.z < 0)
			{
				mIcon.enabled = false;
				mLabel.enabled = false;
			}
			else
			{
				mIcon.enabled = true;
				mLabel.enabled = true;

				viewPos = StageUIRoot.Instance.kCamera.ScreenToWorldPoint(viewPos);
				viewPos.z = StageUIRoot.Instance.kCamera.transform.position.z;
				viewPos.y += mScreenOffset;
				transform.position = viewPos;

				// The int cast truncates, and results below zero clamp to 0: a speed bump 12.7
				// away gives 12.7 - 5 = 7.7, which becomes 7. A bump closer than 5 reads 0.
				int unit = (int)(Vector3.Distance(BusController.Instance.transform.position, mTargetPos) - mDistOffSet);
				if (unit < 0)
				{
					unit = 0;
				}

				mLabel.text = StringHelper.TwoMix(unit.ToString(), "m");
			}
		}
		else
		{
			mIcon.enabled = false;
			mLabel.enabled = false;

			// BusStop and None match no case here, so they stay active and keep updating while
			// hidden.
			switch (mIconType)
			{
				case Type.Respawn:
					if (mCurvePointUsedlist != null)
					{
						if (mTargetCurvePoint != null)
						{
							// Removal needs both a list and a target from SetTracking; without
							// them the icon only hides.
							mCurvePointUsedlist.Remove(mTargetCurvePoint);
							gameObject.SetActive(false);
						}
					}
					break;
				case Type.SpeedBump:
					if (mSpeedBumpUsedlist != null)
					{
						if (mTargetSpeedBump != null)
						{
							mSpeedBumpUsedlist.Remove(mTargetSpeedBump);
							gameObject.SetActive(false);
						}
					}
					break;
			}
		}
	}
}
