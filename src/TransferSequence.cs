/*
 * Plays a list of timed changes (alpha, rotation, position, scale) on this object, one entry at a
 * time, limited to the run of entries that share a group number. OnEnable or Play pick a group and
 * find its first and last indices. Update starts a coroutine for the current entry and clears
 * mIsSeqAccept. The coroutine sets it back when it finishes, and that lets Update start the next
 * entry. After the last index the group starts again if kGroupLoop is set; otherwise Update starts
 * nothing more.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class TransferSequence : MonoBehaviour
{
	/// <summary>
	/// Gate between Update and the step coroutines: true means the next entry may start.
	/// </summary>
	bool mIsSeqAccept   = false; //순차 재생 허용
	/// <summary>
	/// Inclusive bounds of the selected group inside kTransferInfoList, or -1 when the group is
	/// absent.
	/// </summary>
	int mFirstIndex;
	int mLastIndex;
	[HideInInspector] 
	public List<TransferInfo> kTransferInfoList = new List<TransferInfo>();
	/// <summary>
	/// Stays -1 until OnEnable or Play sets a group. If the group is not in the list, both bounds
	/// are -1 and Play leaves the sequence stopped.
	/// </summary>
	int mSelectedIndex  = -1; //현재 진행중인 Index
	int mSelectedGroup  = -1;
	public bool kAwakePlay = true;
	public bool kGroupLoop = true;
	
	public delegate void onFinish();//리스너 함수의 반환 형태
	
	void Awake()
	{
	}
	
	void OnEnable()
	{
		// Only the group of entry 0 plays on its own. That group is always found, so mFirstIndex
		// is 0 here.
		if(this.kAwakePlay && this.kTransferInfoList.Count > 0)
		{
			this.mSelectedGroup = this.kTransferInfoList[0].group;
			this.mFirstIndex    = this.GetFirstGroupIndex(this.mSelectedGroup);
			this.mLastIndex     = this.GetLastGroupIndex(this.mSelectedGroup);
			this.mSelectedIndex = this.mFirstIndex;
			this.mIsSeqAccept   = true;
		}
	}
	
	void Start () {}
	void Update ()
	{
		if(this.mIsSeqAccept) //순차적으로 Sequence 재생
		{
			// After the last entry, mSelectedIndex is mLastIndex + 1. Without looping, Update
			// returns every frame with mIsSeqAccept still true, until Play or OnEnable resets the
			// index.
			if(this.mSelectedIndex > this.mLastIndex)
			{
				if(this.kGroupLoop)
				{
					this.mSelectedIndex = this.mFirstIndex;
				}
				else
				{
					return;	
				}
			}
			
			TransferInfo info = this.kTransferInfoList[this.mSelectedIndex];
			// Cleared before the coroutine starts, so Update waits for it. A type with no case
			// below starts nothing, so the flag stays false and the sequence stops there.
			this.mIsSeqAccept = false;
			
			switch(info.type)
			{
				case TransferType.Alpha:
					this.StartCoroutine(this.AlphaUpdate(info));
					break;
				case TransferType.Rotation:
					this.StartCoroutine(this.RotationUpdate(info));
					break;
				case TransferType.Position:
					this.StartCoroutine(this.PositionUpdate(info));
					break;
				case TransferType.Scale:
					this.StartCoroutine(this.ScaleUpdate(info));
					break;
			}
			this.mSelectedIndex++;
		}
	}
	
	int GetFirstGroupIndex(int _group)
	{
		for(int i=0; i<this.kTransferInfoList.Count; ++i)
		{
			TransferInfo info = this.kTransferInfoList[i];
			
			if(_group == info.group)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Returns the index just before the first non-matching entry that follows a match, or the last
	/// index if the run reaches the end. For groups 1,2,1 and _group 1, it returns 0 at i = 1, so
	/// the third entry never plays with group 1.
	/// </summary>
	int GetLastGroupIndex( int _group )
	{
		bool bFoundGroup = false;
		for(int i=0; i<this.kTransferInfoList.Count; ++i)
		{
			TransferInfo info = this.kTransferInfoList[i];
			
			if(_group == info.group)
			{
				bFoundGroup = true;
			}
			
			if(bFoundGroup && _group != info.group)
			{
				return i-1;
			}
			
			if(bFoundGroup && i==kTransferInfoList.Count-1)
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Restarts at the first entry of the group. A step of the old sequence still running is
	/// stopped, so it cannot set mIsSeqAccept when it would have ended.
	/// </summary>
	public void Play(int _group, bool _loop)
	{
		this.StopAllCoroutines();
		this.mSelectedGroup = _group;
		this.mFirstIndex    = this.GetFirstGroupIndex(this.mSelectedGroup);
		this.mLastIndex     = this.GetLastGroupIndex(this.mSelectedGroup);
		this.mSelectedIndex = this.mFirstIndex;
		this.mIsSeqAccept   = this.mFirstIndex >= 0;
		this.kGroupLoop     = _loop;
	}

	public void PlayGroupOnce(int _group)
	{
		this.Play(_group, false);
	}
	
	IEnumerator ScaleUpdate(TransferInfo _info)
	{
		float curDelay = 0.0f;
		// The <= test means at least one frame passes even when delay is 0.
		while(curDelay <= _info.delay)
		{
			curDelay += Time.deltaTime;
			yield return null;
		}
		
		float curDuration = 0.0f;
		while(curDuration <= _info.duration)
		{
			curDuration      += Time.deltaTime;
			// The ratio can pass 1 on the last frame. With duration 1 and frames of 0.3, the curve
			// is sampled at 0.3, 0.6, 0.9 and 1.2 before the loop ends.
			float value       = _info.curve.Evaluate(curDuration/_info.duration);
			// A curve value of 0 gives fromVector and 1 gives toVector. Unlike PositionUpdate, the
			// scale is not set to fromVector before the delay.
			this.transform.localScale = _info.fromVector + (_info.toVector - _info.fromVector) * value;
			yield return null;
		}
		//Finish Event
		_info.sendEvent.Invoke();

		//순차재생
		this.mIsSeqAccept = true;
	}
	
	IEnumerator PositionUpdate(TransferInfo _info)
	{
		// Set before the delay, so the object waits at the start position.
		this.transform.localPosition = _info.fromVector;
		
		float curDelay = 0.0f;
		while(curDelay <= _info.delay)
		{
			curDelay += Time.deltaTime;
			yield return null;
		}
		
		float curDuration = 0.0f;
		while(curDuration <= _info.duration)
		{
			curDuration      += Time.deltaTime;
			float value       = _info.curve.Evaluate(curDuration/_info.duration);
			this.transform.localPosition = _info.fromVector + (_info.toVector - _info.fromVector) * value;
			yield return null;
		}
		//Finish Event
		_info.sendEvent.Invoke();

		//순차재생
		this.mIsSeqAccept = true;
	}
	
	IEnumerator AlphaUpdate(TransferInfo _info)
	{
		// Needs a SpriteRenderer on this object. The start alpha is written only to a local copy,
		// so the renderer keeps its old alpha until the first animated frame.
		SpriteRenderer spr = this.GetComponent<SpriteRenderer>();
		Color color        = spr.color;
		color.a            = _info.fromFloat;
		
		float curDelay = 0.0f;
		while(curDelay <= _info.delay)
		{
			curDelay += Time.deltaTime;
			yield return null;
		}
		
		float curDuration = 0.0f;
		while(curDuration <= _info.duration)
		{
			curDuration      += Time.deltaTime;
			float value       = _info.curve.Evaluate(curDuration/_info.duration);
			color.a           = _info.fromFloat + (_info.toFloat - _info.fromFloat) * value;
			spr.color         = color;
			yield return null;
		}
		//Finish Event
		_info.sendEvent.Invoke();

		//순차재생
		this.mIsSeqAccept = true;
	}
	
	IEnumerator RotationUpdate(TransferInfo _info)
	{
		bool sendEvent = false;
		//회전 정보에 따라서....
		switch(_info.rotType)
		{
		// The speed moves from startRotSpeed to endRotSpeed over duration and then holds at the
		// end speed. The finish event fires once, when duration has passed. The loop never exits,
		// so mIsSeqAccept stays false and later entries wait until Play stops this coroutine.
		case RotationType.Self:
			float curTimmer = 0;
			while(true)
			{
				curTimmer += Time.deltaTime;
				float speed = 0f;

				if(curTimmer > _info.duration)
				{
					curTimmer = _info.duration;
					
					if(!sendEvent)
					{
						//Finish Event
						_info.sendEvent.Invoke();
						sendEvent = true;
					}
				}
				
				speed = Mathf.Lerp(_info.startRotSpeed, _info.endRotSpeed, curTimmer/_info.duration);
				
				Vector3 angle = this.transform.eulerAngles;
				// Speed is multiplied by frame time, so it is in degrees per second about z.
				angle.z       = angle.z+(speed * Time.deltaTime);
				transform.eulerAngles = angle;
				
				yield return null;
			}
			
		// Angle and Attack do nothing except fire the finish event and let the next entry start.
		case RotationType.Angle:
			break;
		case RotationType.Attack:
			break;
		}
		//Finish Event
		_info.sendEvent.Invoke();

		//순차재생
		this.mIsSeqAccept = true;
	}
	
	public void SetFinishEvent(int _index, onFinish _func)
	{
		// An index outside the list throws here. The listener runs each time the step coroutines
		// finish that entry.
		TransferInfo info = this.kTransferInfoList[_index];
		info.sendEvent.AddListener(new UnityAction(_func));
	}
	
	public void SetDelay( int _index, float _time )
	{
		// Walks the whole list, but only the entry at _index changes. An index out of range
		// changes nothing.
		for(int i=0; i<this.kTransferInfoList.Count; ++i)
		{
			TransferInfo info = this.kTransferInfoList[i];
			if(i == _index)
			{
				info.delay = _time;
			}
		}
	}
	
	/// <summary>
	/// _index counts from the start of the whole list, not from the start of the group.
	/// </summary>
	public void SetDuration( int _group, int _index, float _time )
	{
		for(int i=0; i<this.kTransferInfoList.Count; ++i)
		{
			TransferInfo info = this.kTransferInfoList[i];
			if(i == _index)
			{
				info.duration = _time;
			}
		}
	}
}
