/*
 * Defines the shared tween settings and a base component that calls Play from Start and from every
 * enable when kAwakePlay is set. TransferAlpha waits for the delay, then sets alpha to fromFloat
 * plus the curve-weighted span to toFloat. It applies this to every NGUI UIWidget under it or to
 * one SpriteRenderer. sendEvent fires after the last step.
 */
using System;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using System.Collections;

[Serializable]
public class TransferInfo
{
    public string memo = "";
    public TransferType type;
    public bool detail = true;
    public int group = 0;
    public Vector3 fromVector = Vector3.zero;
    public Vector3 toVector = Vector3.zero;
    public float toFloat = 1f;
    public float duration = 1f;
    public float delay = 0f;
    /// <summary>
    /// The default curve rises from 0 at time 0 to 1 at time 1.
    /// </summary>
    public AnimationCurve curve = new AnimationCurve(new Keyframe(0.00f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));
    public RotationType rotType;
    public Transform rotationPivot;
    public float startRotSpeed = 0f;
    public float endRotSpeed = 0f;
    public float fromFloat = 0f;
    [FormerlySerializedAs("uEvent")]
    public UnityEvent sendEvent;
}

public class Transfer : MonoBehaviour
{
    [HideInInspector]
    public TransferInfo kTransferInfo;

    public bool kAwakePlay = false;

    public bool kLoop = false;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        if (kAwakePlay)
        {
            Play();
        }
    }

    void OnEnable()
    {
        if (kAwakePlay)
        {
            Play();
        }
    }
	
    // Update is called once per frame
    void Update()
    {
	
    }

    public virtual void Play()
    {
    }
}


public class TransferAlpha : Transfer
{
    public bool kIsNGUI = false;

    // Use this for initialization
    void Start ()
    {

    }
	
    // Update is called once per frame
    void Update ()
    {

    }

    public override void Play()
    {
        // Calling Play again restarts the fade from the beginning.
        StopAllCoroutines();

        if (kIsNGUI)
        {
            StartCoroutine(NGUIUpdate(kTransferInfo));
        }
        else
        {
            StartCoroutine(SpriteRendererUpdate(kTransferInfo));
        }     
    }

    private IEnumerator NGUIUpdate(TransferInfo _info)
    {
        // Widgets are collected once, so children added during the fade are not touched.
        UIWidget[] widgets = GetComponentsInChildren<UIWidget>();

        float curDelay = 0f;
        
        while (curDelay < _info.delay)
        {
            curDelay += Time.deltaTime;
            yield return null;
        }
        
        float curDuration = 0f;

        while (curDuration <= _info.duration)
        {
            curDuration += Time.unscaledDeltaTime;

            float value = _info.curve.Evaluate(curDuration / _info.duration);


            for (int cnt = 0; cnt < widgets.Length; cnt++)
            {
                Color color = widgets[cnt].color;
                // For example, fromFloat 0, toFloat 1 and a curve value of 0.25 give alpha 0.25.
                color.a = _info.fromFloat + (_info.toFloat - _info.fromFloat) * value;
                widgets[cnt].color = color;
            }
            yield return null;
        }

        // Fires once, after the loop passes the duration.
        _info.sendEvent.Invoke();
    }

    private IEnumerator SpriteRendererUpdate(TransferInfo _info)
    {
        SpriteRenderer spr = GetComponent<SpriteRenderer>();

        // Works on a copy of the colour; alpha reaches the renderer only when it is assigned back
        // inside the loop.
        Color color = spr.color;
        color.a = _info.fromFloat;
        
        float curDelay = 0f;

        while (curDelay < _info.delay)
        {
            curDelay += Time.unscaledDeltaTime;
            yield return null;
        }

        float curDuration = 0f;

        while (curDuration <= _info.duration)
        {
            curDuration += Time.deltaTime;

            float value = _info.curve.Evaluate(curDuration / _info.duration);

            color.a = _info.fromFloat + (_info.toFloat - _info.fromFloat) * value;
            spr.color = color;
            yield return null;
        }

        _info.sendEvent.Invoke();
    }
}
