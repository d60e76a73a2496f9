/*
 * Tweens the local position, rotation or scale according to a TransferInfo. Position and scale
 * snap to fromVector, wait out the delay, move by curve toward toVector and then fire sendEvent.
 * Rotation either spins around z at a speed moving from startRotSpeed to endRotSpeed, or
 * interpolates Euler angles from fromVector to toVector, wrapping when kLoop is set. Any other
 * rotType just fires the event.
 */
using UnityEngine;
using System.Collections;

public class TransferPosition : Transfer
{
    // Update is called once per frame
    void Update()
    {

    }

    public override void Play()
    {
        // Calling Play again restarts the tween from fromVector.
        StopAllCoroutines();

        StartCoroutine(PositionUpdate(kTransferInfo));
    }

    private IEnumerator PositionUpdate(TransferInfo _info)
    {
        // The position snaps to the start before the delay, so the object sits there while it
        // waits.
        transform.localPosition = _info.fromVector;

        float curDelay = 0f;

        // The <= check makes it wait at least one frame, even with a zero delay.
        while (curDelay <= _info.delay)
        {
            curDelay += Time.deltaTime;
            yield return null;
        }

        float curDuration = 0f;

        while (curDuration <= _info.duration)
        {
            curDuration += Time.deltaTime;

            float value = _info.curve.Evaluate(curDuration / _info.duration);

            // For example, from (0,0,0) to (0,10,0) at a curve value of 0.5 gives (0,5,0).
            transform.localPosition = _info.fromVector + (_info.toVector - _info.fromVector) * value;

            yield return null;
        }

        _info.sendEvent.Invoke();
    }
}

public class TransferRotation : Transfer
{
    // Use this for initialization
    void Awake()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public override void Play()
    {
        StartCoroutine(RotationUpdate(kTransferInfo));
    }

    private IEnumerator RotationUpdate(TransferInfo _info)
    {
        float curTimmer = 0f;

        bool sendEvent = false;
        switch (_info.rotType)
        {
            case RotationType.Self:
                while (true)
                {
                    curTimmer += Time.deltaTime;
                    float speed = 0f;
            
                    // Clamping the timer holds the speed at endRotSpeed after the duration, and
                    // the flag makes the event fire only once while the spin goes on.
                    if (curTimmer > _info.duration)
                    {
                        curTimmer = _info.duration;

                        if (!sendEvent)
                        {
                            _info.sendEvent.Invoke();
                            sendEvent = true;
                        }
                    }

                    // A zero duration uses the end speed directly instead of dividing by zero.
                    if (_info.duration == 0f)
                    {
                        speed = _info.endRotSpeed;
                    }
                    else
                    {
                        // For example, a start of 0, an end of 360 and a duration of 2 give 180
                        // degrees per second at 1 second.
                        speed = Mathf.Lerp(_info.startRotSpeed, _info.endRotSpeed, curTimmer / _info.duration);
                    }

                    Vector3 angle = transform.localEulerAngles;
                    angle.z += speed * Time.deltaTime;
                    transform.localEulerAngles = angle;
                    yield return null;
                }
                break;


            case RotationType.Angle:
                while (true)
                {
                    curTimmer += Time.deltaTime;

                    // The event fires the first time the duration is passed. Without kLoop the
                    // tween stops; with it, the leftover time carries into the next cycle.
                    if (curTimmer > _info.duration)
                    {
                        if (!sendEvent)
                        {
                            _info.sendEvent.Invoke();
                            sendEvent = true;
                        }

                        if (!kLoop)
                        {
                            yield break;
                        }

                        // For example, a duration of 1 and a timer of 1.02 restart at 0.02.
                        curTimmer = curTimmer - _info.duration;
                    }

                    // Vector3.Lerp clamps its factor to 0..1, so the angles stay between
                    // fromVector and toVector.
                    transform.localEulerAngles = Vector3.Lerp(_info.fromVector, _info.toVector, curTimmer / _info.duration);
                    yield return null;
                }
                break;
            
            default:
                // A rotType with no branch fires the event at once and does not rotate.
                _info.sendEvent.Invoke();
                break;
        }

    }
}

public class TransferScale : Transfer
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public override void Play()
    {
        StopAllCoroutines();
        StartCoroutine(ScaleUpdate(kTransferInfo));
    }

    private IEnumerator ScaleUpdate(TransferInfo _info)
    {
        // The scale snaps to fromVector before the delay, just as position does.
        transform.localScale = _info.fromVector;

        float curDelay = 0f;

        while (curDelay <= _info.delay)
        {
            curDelay += Time.deltaTime;
            yield return null;
        }

        float curDuration = 0f;

        while (curDuration <= _info.duration)
        {
            curDuration += Time.deltaTime;

            // Normalised time can slightly exceed 1 on the final frame, since the check happens
            // before the increment.
            float value = _info.curve.Evaluate(curDuration / _info.duration);

            transform.localScale = _info.fromVector + (_info.toVector - _info.fromVector) * value;
            
            yield return null;
        }

        _info.sendEvent.Invoke();
    }
}
