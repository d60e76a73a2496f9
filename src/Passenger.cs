/*
 * Update drives the passenger through Wait, Geton and Getoff, and beyond CULL_PASSENGER_RANGE from
 * the stage camera it is hidden and its animator is frozen. Alongside this, coroutines cycle
 * random idle animations and, every 4–6 seconds, show a "Good" emotion with a 50% chance.
 * GetonBus, GetoffBus and SetBusStop stop those coroutines. When boarding finishes, the passenger
 * reports to PlayManager, leaves its list and frees the passenger queued behind it. When it
 * reaches its drop-off point, it returns itself to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bus-stop passenger. It waits facing the bus entrance, walks in queue behind kFrontPassenger to
/// board, or walks away from the stop after getting off. In Crazy mode its colliders stay disabled.
/// </summary>
public class Passenger : CollisionUnit
{
    public enum State
    {
        None,
        Wait,
        Geton,
        Getoff
    }

    public enum IdleState
    {
        /// <summary>
        /// None is never drawn at random; RandomAnimationState only picks from Idle up to the last
        /// value before Max.
        /// </summary>
        None = -1,
        Idle,
        Idle_HandOnHips,
        Idle_CrossedArms,
        Idle_CheckWatch,
        Idle_WipeMouth,
        Idle_Wave,
        Idel_SexyDance,
        Max
    }

    State mState;

    Vector3 mGetoffToPos;
    Animator mAnimator;
    IdleState mCurIdleState = IdleState.None;
    [HideInInspector]
    public Passenger kFrontPassenger;
    BusStop mBusStop;
    bool mIsWalk = false;

    private float mWalkSpeed = 1.5f;

    public int kPeopleType = 0;

    protected override void AwakeEvent()
    {
        mAnimator = GetComponent<Animator>();

        if(LocalInfo.recentMode == (int)CommonEnum.ModeType.Crazy)
        {
            for(int i = 0; i < mColliders.Length; ++i)
            {
                mColliders[i].enabled = false;
            }
        }
    }

    void Start()
    {
    
    }

    void Update()
    {
        if (Vector3.Distance(StageCamera.Instance.transform.position, transform.position) < StageDef.CULL_PASSENGER_RANGE)
        {
            SetVisible(true);
            mAnimator.speed = 1;
        }
        else
        {
            SetVisible(false);
            mAnimator.speed = 0;
        }

        switch (mState)
        {
            // In None no update runs.
            case State.Wait: LookAtBusUpdate(); break;
            case State.Geton: GetonBusUpdate(); break;
            case State.Getoff: GetoffBusUpdate(); break;
        }
    }

    protected override void OnEnableEvent()
    {
        // Every pooled reuse starts in Wait. StopAllCoroutines comes before the restarts so
        // animation and emotion loops are not doubled.
        mState = State.Wait;
        mIsWalk = false;
        StopAllCoroutines();

        RandomAnimationState();
        RandomEmotionState();
    }

    void GetoffBusUpdate()
    {
        transform.position = Vector3.MoveTowards(transform.position, mGetoffToPos, Time.deltaTime * mWalkSpeed);
        // MoveTowards returns the target exactly once the remaining distance is within one step,
        // so this equality check ends the walk.
        if (transform.position == mGetoffToPos)
        {
            PoolManager.Instance.Push(gameObject);
        }
    }

    void GetonBusUpdate()
    {
        if (kFrontPassenger == null)
        {
            if(mIsWalk == false)
            {
                mAnimator.SetTrigger("Walk");
                mIsWalk = true;
            }
            Vector3 entrance = BusController.Instance.EntrancePos();
            // The entrance height is set to the passenger's own height, so the walk stays level
            // and the position can match the target exactly.
            entrance.y = transform.position.y;
            transform.position = Vector3.MoveTowards(transform.position, entrance, Time.deltaTime * mWalkSpeed);
            transform.forward = Vector3.Lerp(transform.forward, entrance - transform.position, Time.deltaTime);
            if (transform.position == entrance)
            {
                // The destination stop is drawn at random from BusStop.kPasBusStopList; an empty
                // list makes Random.Range return 0 and the lookup fail.
                int index = Random.Range(0, BusStop.kPasBusStopList.Count);
                int stopIndex = BusStop.kPasBusStopList[index];
                PlayManager.Instance.GetOnBusInfo(mBusStop.kIndex, stopIndex, kPeopleType);
                PoolManager.Instance.Push(gameObject);
                List<Passenger> list = PlayManager.Instance.GetonPassengerList();
                // The passenger is taken out of PlayManager's boarding list, and each boarding
                // adds one to the bus passenger count.
                for (int i = 0; i < list.Count; ++i)
                {
                    if (list[i].gameObject == gameObject)
                    {
                        if (RandomHelper.IsDiceHandred(50))
                        {
                            SoundManager.Instance.LikeVoice();
                        }
                        BusController.Instance.EmotionEvent(StageEnum.Emotion.Good);
                        list.RemoveAt(i);
                        BusController.Instance.PassengerSumCount(1);
                        break;
                    }
                }
                // Whoever queued behind this passenger loses its front passenger and starts
                // heading for the entrance on its next update.
                for (int i = 0; i < list.Count; ++i)
                {
                    if (list[i].kFrontPassenger == this)
                    {
                        list[i].kFrontPassenger = null;
                    }
                }
            }
        }
        else
        {
            Vector3 frontPos = kFrontPassenger.transform.position;
            Vector3 dist = frontPos - transform.position;
            transform.forward = Vector3.Lerp(transform.forward, frontPos - transform.position, Time.deltaTime);
            if (mIsWalk == false)
            {
                // The passenger starts walking when the gap grows past 1.5 and stops when it falls
                // below 1. The gap between the two keeps it from switching back and forth; for
                // example, a gap of 1.2 keeps whatever state it is in.
                if(dist.magnitude > 1.5f)
                {
                    mAnimator.SetTrigger("Walk");
                    mIsWalk = true;
                }
            }
            else
            {
                transform.position = Vector3.MoveTowards(transform.position, frontPos, Time.deltaTime * mWalkSpeed);
                if (dist.magnitude < 1)
                {
                    // It stops in the plain Idle pose; the random idle loop is not restarted here.
                    mAnimator.SetInteger("IdleState", 0);
                    mAnimator.SetTrigger("Idle");
                    mIsWalk = false;
                }
            }
        }
    }

    void LookAtBusUpdate()
    {
        Vector3 entrance = BusController.Instance.EntrancePos();
        entrance.y = transform.position.y;
        transform.LookAt(entrance, transform.up);
    }

    public void GetonBus()
    {
        mState = State.Geton;
        for (int i = 0; i < mColliders.Length; ++i)
        {
            mColliders[i].enabled = false;
        }
        StopAllCoroutines();
    }

    public void GetoffBus()
    {
        mState = State.Getoff;
        for (int i = 0; i < mColliders.Length; ++i)
        {
            mColliders[i].enabled = false;
        }

        int stopIndex = PlayManager.Instance.kStayBusStopIndex;

        mBusStop = BusStop.kRegistList[stopIndex];
        // The drop-off point lies 0–10 units along the forward direction of the stop's drop-off
        // spot, so passengers spread out as they walk away.
        mGetoffToPos = mBusStop.kGetoffPassengerSpot.position + (mBusStop.kGetoffPassengerSpot.forward * Random.Range(0f, 10f));

        transform.forward = mGetoffToPos - transform.position;
        mAnimator.SetTrigger("Walk");

        if(RandomHelper.IsDiceHandred(50))
        {
            StageUIRoot.Instance.kEmotion.Express(transform, StageEnum.Emotion.Good);
        }
        StopAllCoroutines();
    }

    /// <summary>
    /// Re-enables colliders, except in Crazy mode, and restarts the waiting behaviour for a new
    /// stop and queue position.
    /// </summary>
    public void SetBusStop(BusStop _busStop, Passenger _frontPassenger)
    {
        StopAllCoroutines();

        if (LocalInfo.recentMode != (int)CommonEnum.ModeType.Crazy)
        {
            for (int i = 0; i < mColliders.Length; ++i)
            {
                mColliders[i].enabled = true;
            }
        }

        mState = State.Wait;
        mCurIdleState = IdleState.None;

        mBusStop = _busStop;
        kFrontPassenger = _frontPassenger;

        RandomAnimationState();
        RandomEmotionState();
    }

    void RandomEmotionState()
    {
        StartCoroutine(EmotionUpdate());
    }

    IEnumerator EmotionUpdate()
    {
        float curTime = 0;
        float maxTime = Random.Range(4f, 6f);
        while (true)
        {
            curTime += Time.deltaTime;
            if (curTime >= maxTime)
            {
                curTime = 0;
                maxTime = Random.Range(4f, 6f);

                if (RandomHelper.IsDiceHandred(50))
                {
                    StageUIRoot.Instance.kEmotion.Express(transform, StageEnum.Emotion.Good);
                }
            }
            yield return null;
        }
    }

    void RandomAnimationState()
    {
        // The integer Random.Range excludes its maximum, so Max is never chosen.
        mCurIdleState = (IdleState)Random.Range((int)IdleState.Idle, (int)IdleState.Max);
        mAnimator.SetInteger("IdleState", (int)mCurIdleState);
        mAnimator.SetTrigger("Idle");

        // The first three poses loop for a random 3–5.5 seconds; the rest play through once before
        // a new pose is drawn.
        switch (mCurIdleState)
        {
            case IdleState.Idle:
            case IdleState.Idle_HandOnHips:
            case IdleState.Idle_CrossedArms:
                StartCoroutine(IdleTimeEnd(Random.Range(3f, 5.5f))); break;
            case IdleState.Idle_CheckWatch:
            case IdleState.Idle_WipeMouth:
            case IdleState.Idle_Wave:
            case IdleState.Idel_SexyDance:
                StartCoroutine(IdleOnceEnd()); break;
        }
    }

    IEnumerator IdleTimeEnd(float _time)
    {
        float curTime = 0;
        while (curTime < _time)
        {
            curTime += Time.deltaTime;
            yield return null;
        }
        RandomAnimationState();
    }

    IEnumerator IdleOnceEnd()
    {
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        float totalTime = info.length;
        // Polls each frame until the animator reports a finite length for the current state, then
        // waits that many seconds.
        while (float.IsInfinity(totalTime))
        {
            totalTime = mAnimator.GetCurrentAnimatorStateInfo(0).length;
            yield return null;
        }

        float curTime = 0;
        while (curTime < totalTime)
        {
            curTime += Time.deltaTime;
            yield return null;
        }
        RandomAnimationState();
    }
}
