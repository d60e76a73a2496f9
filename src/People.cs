/*
 * Drives a pedestrian that either paces back and forth or plays a random chain of idle animations,
 * plus a speed bump that reports a crash when the bus hits it too fast. AwakeEvent fixes the walk
 * endpoints and registers walkers, then OnEnableEvent starts the coroutine matching kState. The
 * inherited kIsCrash flag freezes walking and idle timers without ending their coroutines. Each
 * idle coroutine ends by calling SetStand, which picks the next idle and starts a new coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class People : CollisionUnit
{
    /// <summary>
    /// Filled in AwakeEvent with each People whose kState is Walk; nothing here removes entries.
    /// </summary>
    public static List<People> kWalkerList = new List<People>();

    private IdleState mCurStandState = IdleState.None;

    public State kState;

    private Vector3 mCurToPos;

    private Vector3 mWalkToPos;

    private Vector3 mWalkFromPos;

    private float mWalkDist = 75f;

    private float mWalkSpeed = 1.5f;

    private Animator mAnimator;

    public enum State
    {
        None,
        Stand,
        Walk,
    }

    public enum IdleState
    {
        None = -1,
        Idle = 0,
        Idle_HandOnHips,
        Idle_CrossedArms,
        Idle_CheckWatch,
        Idle_WipeMouth,
        Idle_Wave,
        Idel_SexyDance,
        Max,
    }

    protected override void AwakeEvent()
    {
        mAnimator = GetComponent<Animator>();

        mWalkFromPos = transform.position;
        // Facing +z from the origin gives an end point of (0, 0, 75); at 1.5 units per second one
        // leg takes 50 seconds.
        mWalkToPos = mWalkFromPos + transform.forward * mWalkDist;
        mCurToPos = mWalkToPos;

        // Registration happens once per Awake, not on every enable.
        if (kState == State.Walk)
        {
            kWalkerList.Add(this);
        }
    }

    protected override void OnEnableEvent()
    {
        // None starts no coroutine, so such a person stays still.
        switch (kState)
        {
            case State.Stand:
                SetStand();
                break;
            case State.Walk:
                SetWalk();
                break;
        }
    }

    public void AnimationPause()
    {
        mAnimator.speed = 0f;
    }

    public void AnimationPlay()
    {
        mAnimator.speed = 1f;
    }

    private void SetWalk()
    {
        StartCoroutine(WalkUpdate());
    }

    private IEnumerator WalkUpdate()
    {
        while (mAnimator == null)
        {
            yield return null;
        }
        mAnimator.SetTrigger("Walk");

        while (true)
        {
            if (!kIsCrash)
            {
                // MoveTowards lands exactly on the target instead of overshooting, which is what
                // lets the equality checks below fire on arrival.
                Vector3 currentPos = Vector3.MoveTowards(transform.position, mCurToPos, Time.deltaTime * mWalkSpeed);
                transform.position = currentPos;

                if (currentPos == mWalkToPos)
                {
                    // Turns the person around and swaps the target to the other endpoint.
                    transform.forward = mWalkFromPos - mWalkToPos;
                    mCurToPos = mWalkFromPos;
                }

                if (currentPos == mWalkFromPos)
                {
                    transform.forward = mWalkToPos - mWalkFromPos;
                    mCurToPos = mWalkToPos;
                }
            }
            yield return null;
        }
    }

    private void SetStand()
    {
        // The integer Random.Range excludes its upper bound, so the result runs from Idle to
        // Idel_SexyDance and is never None or Max.
        mCurStandState = (IdleState)Random.Range(0, (int)IdleState.Max);

        switch (mCurStandState)
        {
            case IdleState.Idle:
            case IdleState.Idle_HandOnHips:
            case IdleState.Idle_CrossedArms:
                // Looping idles are held for a random 1.0 to 2.5 seconds.
                StartCoroutine(IdleTimeEnd(Random.Range(1.0f, 2.5f)));
                break;
            case IdleState.Idle_CheckWatch:
            case IdleState.Idle_WipeMouth:
            case IdleState.Idle_Wave:
            case IdleState.Idel_SexyDance:
                // One-shot idles are held for the length of their animation state.
                StartCoroutine(IdleOnceEnd());
                break;
        }
    }

    private IEnumerator IdleTimeEnd(float _time)
    {
        while (mAnimator == null)
        {
            yield return null;
        }
        mAnimator.SetInteger("IdleState", (int)mCurStandState);
        mAnimator.SetTrigger("Idle");

        float curTime = 0f;

        while (curTime < _time)
        {
            // While crashed, the timer stops, so the pose holds until play resumes.
            if (!kIsCrash)
            {
                curTime += Time.deltaTime;
            }

            yield return null;
        }
        SetStand();
    }

    private IEnumerator IdleOnceEnd()
    {
        while (mAnimator == null)
        {
            yield return null;
        }
        mAnimator.SetInteger("IdleState", (int)mCurStandState);
        mAnimator.SetTrigger("Idle");

        // Read straight after setting the trigger, so the length is whatever state layer 0 reports
        // at this moment.
        AnimatorStateInfo info = mAnimator.GetCurrentAnimatorStateInfo(0);
        float totalTime = info.length;

        float curTime = 0f;

        while (curTime < totalTime)
        {
            if (!kIsCrash)
            {
                curTime += Time.deltaTime;
            }
            yield return null;
        }
        SetStand();
    }
}

public class SpeedBump : BaseUnit
{
    public static List<SpeedBump> kRegistList = new List<SpeedBump>();

    private void OnEnable()
    {
        // Registry tracks only enabled bumps.
        kRegistList.Add(this);
    }

    private void OnDisable()
    {
        kRegistList.Remove(this);
    }

	void Start () {
	
	}

    public void OnTriggerEnter(Collider _col)
    {
        // For example, 6 / 10 = 0.6 causes a crash; exactly half the max speed does not.
        float speedRatio = BusController.Instance.GetCurrentSpeed() / BusController.Instance.MaxSpeed();

        if (speedRatio > 0.5f)
        {
            PlayManager.Instance.Crash();

            // The warning shows in every mode except Crazy.
            if (PlayManager.Instance.kCurrentMode != CommonEnum.ModeType.Crazy)
            {
                StageUIRoot.Instance.kUIPad.SpeedWarning();
            }
        }
    }
}
