/*
 * Shows an emotion bubble above a world target as a UI element. Play picks a random good or bad
 * child icon, restarts its tweens and stores the target. Each Update then projects the target
 * through the stage camera into the UI camera's space. The bubble hides when the target is beyond
 * StageDef.CULL_EMOTICON_RANGE from the stage camera, or when it projects past the right or top
 * edge or behind the camera. After two seconds it shrinks to zero and deactivates. Awake must run
 * before Play, because Play relies on the child arrays it fills.
 */
using UnityEngine;

public class UIEmotionUnit : MonoBehaviour
{
	private UISprite mCurFill;
	private UISprite mCurBubble;
	private GameObject mCurGameObject;

	// Good
	private GameObject[] mGoodEmotion = new GameObject[4];
	// Bad
	private GameObject[] mBadEmotion = new GameObject[3];

	/// <summary>
	/// mCurTime counts seconds since the last Play; mHeightOffset is added upward to the target
	/// position before projecting it.
	/// </summary>
	private float mCurTime;
	private float mHeightOffset;

	[HideInInspector]
	public Transform kTarget;
	[HideInInspector]
	public int kSortLayer;
	[HideInInspector]
	public float kDistToCamera;

	private void Awake()
	{
		mGoodEmotion[0] = transform.Find("Music").gameObject;
		mGoodEmotion[1] = transform.Find("Happy").gameObject;
		mGoodEmotion[2] = transform.Find("Like").gameObject;
		mGoodEmotion[3] = transform.Find("Heart").gameObject;

		mBadEmotion[0] = transform.Find("Sad").gameObject;
		mBadEmotion[1] = transform.Find("Angry").gameObject;
		mBadEmotion[2] = transform.Find("Fright").gameObject;

		Clear();
	}

	private void Clear()
	{
		for (int index = 0; index < mGoodEmotion.Length; index++)
		{
			mGoodEmotion[index].SetActive(false);
		}
		for (int index = 0; index < mBadEmotion.Length; index++)
		{
			mBadEmotion[index].SetActive(false);
		}
		mCurTime = 0.0f;
	}

	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// The bubble takes the even depth 2n and the fill the next one, so the fill draws over it:
	/// depth 3 gives bubble 6 and fill 7. Play must run first, because it assigns both sprites.
	/// </summary>
	public void SetDepth(int _depth)
	{
		mCurBubble.depth = _depth * 2;
		mCurFill.depth = _depth * 2 + 1;
	}

	// Update is called once per frame
	void Update()
	{
		if (kTarget == null)
		{
			return;
		}

		ScreenPosUpdate();
	}

	public void Play(Transform _target, StageEnum.Emotion _type)
	{
		gameObject.SetActive(true);

		// Clear Children State
		Clear();

		Vector3 rotation = transform.eulerAngles;
		rotation.y = 0.0f;

		// For Bot
		if (_target.GetComponent<Passenger>() == null)
		{
			// Targets without a Passenger get no lift, and one named "LeftChair" is turned 180
			// degrees; passengers are lifted 4 units.
			mHeightOffset = 0.0f;
			if (_target.name.CompareTo("LeftChair") == 0)
			{
				rotation.y = 180.0f;
			}
		}
		else
		{
			mHeightOffset = 4.0f;
		}

		transform.eulerAngles = rotation;
		kTarget = _target;

		switch (_type)
		{
			case StageEnum.Emotion.Bad:
				{
					// The integer Random.Range excludes its upper bound, so the index is always a
					// valid array slot.
					int emotionIndex = Random.Range(0, mBadEmotion.Length);
					mCurGameObject = mBadEmotion[emotionIndex];
				}

				break;
			case StageEnum.Emotion.Good:
				{
					int emotionIndex = Random.Range(0, mGoodEmotion.Length);
					mCurGameObject = mGoodEmotion[emotionIndex];
				}
				break;
		}

		mCurGameObject.SetActive(true);

		mCurFill = mCurGameObject.transform.Find("Fill").GetComponent<UISprite>();
		mCurBubble = mCurGameObject.transform.Find("Bubble").GetComponent<UISprite>();

		// Tweens are rewound before playing so that an icon reused from an earlier Play animates
		// from its start.
		UITweener[] tweens = mCurGameObject.GetComponentsInChildren<UITweener>();
		for (int index = 0; index < tweens.Length; index++)
		{
			tweens[index].ResetToBeginning();
			tweens[index].PlayForward();
		}

		mCurFill.gameObject.SetActive(true);
		mCurBubble.gameObject.SetActive(true);

		mCurTime = 0.0f;
		// Restores the full scale, because the previous show may have shrunk it to zero.
		transform.localScale = Vector3.one;

		ScreenPosUpdate();
	}

	private void ScreenPosUpdate()
	{
		// Culling uses the raw target position; the height offset only applies to projection.
		if (Vector3.Distance(StageCamera.Instance.transform.position, kTarget.position) < StageDef.CULL_EMOTICON_RANGE)
		{
			Vector3 viewPos = StageCamera.Instance.kCamera.WorldToScreenPoint(kTarget.position + Vector3.up * mHeightOffset);
			if (viewPos.x > Screen.width || viewPos.y > Screen.height || viewPos.z < 0)
			{
				mCurGameObject.SetActive(false);
			}
			else
			{
				mCurGameObject.SetActive(true);
				// The screen point is turned into UI world space, and z is pinned to the UI
				// camera's plane.
				viewPos = StageUIRoot.Instance.kCamera.ScreenToWorldPoint(viewPos);
				viewPos.z = StageUIRoot.Instance.kCamera.transform.position.z;
				transform.position = viewPos;
			}
		}
		else
		{
			mCurGameObject.SetActive(false);
		}

		mCurTime += Time.deltaTime;

		if (mCurTime > 2.0f)
		{
			// MoveTowards steps 10 units of vector length per second, so shrinking from
			// Vector3.one (length about 1.73) takes about 0.17 s. It returns exactly zero on the
			// last step, which makes the equality test below reliable.
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.zero, Time.deltaTime * 10.0f);
			if (transform.localScale == Vector3.zero)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
