/*
 * Gives obstacles a crash reaction to the player's bus. Awake collects renderers, keeps the
 * largest renderer bounds size, makes colliders solid on the structure layer and triggers
 * elsewhere, then calls the subclass hook. A solid hit squashes the object back to its scale and
 * holds the crash flag for a set time. A trigger hit makes the renderers blink until the flag
 * clears. While kIsCrash is set, further hits report no new crash; leaving the trigger clears the
 * flag three seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollisionUnit : BaseUnit
{
    [HideInInspector]
    public bool kIsCrash;

    Vector3 mRealScale = Vector3.zero;

    protected virtual void AwakeEvent() { }
    protected virtual void OnEnableEvent() { }
    protected virtual void OnDisableEvent() { }

    private void Awake()
    {
        Renderer render = GetComponent<Renderer>();
        
        if (render != null)
        {
            mRendererList.Add(render);
        }

        Renderer[] renderAr = GetComponentsInChildren<Renderer>();

        for (int i = 0; i < renderAr.Length; i++)
        {
            mRendererList.Add(renderAr[i]);
        }

        mColliders = GetComponents<Collider>();

        // Keeps the size with the largest squared magnitude. For example, (1,1,1) gives 3 and
        // (2,0,0) gives 4, so (2,0,0) is kept.
        for (int i = 0; i < mRendererList.Count; i++)
        {
            if (mRealScale.sqrMagnitude < mRendererList[i].bounds.size.sqrMagnitude)
            {
                mRealScale = mRendererList[i].bounds.size;
            }
        }

        if (mColliders.Length != 0)
        {
            for (int i = 0; i < mColliders.Length; i++)
            {
                // Objects on the structure layer get solid colliders and use OnCollisionEnter; all others are
                // triggers and use OnTriggerEnter.
                if (gameObject.layer == StageDef.LAYER_STRUCTURE)
                {
                    mColliders[i].isTrigger = false;
                }
                else
                {
                    mColliders[i].isTrigger = true;
                }
            }
        }

        AwakeEvent();
    }

    private void OnEnable()
    {
        // Stops any crash effect left running from before the object was disabled, and clears
        // what it left behind: the crash flag and hidden renderers.
        StopAllCoroutines();
        kIsCrash = false;
        SetVisible(true);
        OnEnableEvent();
    }

    private void OnDisable()
    {
        OnDisableEvent();
    }

    /// <summary>
    /// Flips visibility every 0.2 seconds for as long as kIsCrash holds, then ends visible. The
    /// flag is cleared elsewhere, for example by CrashRelease.
    /// </summary>
    private IEnumerator CrashBlinkUpdate()
    {
        kIsCrash = true;
        float maxTime = 0.2f;
        float curTime = 0f;
        bool isOn = true;

        while (kIsCrash)
        {
            curTime += Time.deltaTime;

            if (curTime >= maxTime)
            {
                // Subtracting instead of zeroing keeps the overshoot. A frame ending at 0.21
                // starts the next interval at 0.01, so the rhythm does not drift.
                curTime -= maxTime;

                for (int i = 0; i < mRendererList.Count; i++)
                {
                    if (isOn)
                    {
                        SetVisible(false);
                    }
                    else
                    {
                        SetVisible(true);
                    }
                }

                if (isOn)
                {
                    isOn = false;
                }
                else
                {
                    isOn = true;
                }
            }

            yield return null;
        }

        SetVisible(true);
        isOn = true;
    }

    private IEnumerator CrashScaleUpdate(float _duration)
    {
        // The y scale jumps up by 0.3, then is lerped back to the original over 0.3 seconds. Lerp
        // clamps its factor at 1, so the loop ends exactly on the original scale.
        Vector3 fromScale = gameObject.transform.localScale;
        Vector3 toScale = gameObject.transform.localScale;
        fromScale.y += 0.3f;
        gameObject.transform.localScale = fromScale;

        kIsCrash = true;
        float maxTime = 0.3f;
        float curTime = 0f;

        while (gameObject.transform.localScale != toScale)
        {
            curTime += Time.deltaTime;

            gameObject.transform.localScale = Vector3.Lerp(fromScale, toScale, curTime / maxTime);

            yield return null;
        }

        // Waits out the remaining duration; with 3 seconds, that is about 2.7 seconds more before
        // the flag clears.
        curTime = _duration - maxTime;

        while (curTime >= 0f)
        {
            curTime -= Time.deltaTime;
            yield return null;
        }

        kIsCrash = false;
    }

    private void OnCollisionEnter(Collision _col)
    {
        if (_col.gameObject.layer == GameManager.LAYER_MASK_PLAYER)
        {
            if (!kIsCrash)
            {
                SoundManager.Instance.Crash();
                PlayManager.Instance.Crash();
                StartCoroutine(CrashScaleUpdate(3f));
            }
        }
    }

    private void OnCollisionExit(Collision _col)
    {
    }

    public void OnTriggerEnter(Collider _col)
    {
        if (_col.gameObject.layer == GameManager.LAYER_MASK_PLAYER)
        {
            // A Train also sits on the vehicle layer but has no Vehicle: no horn, no held vehicle.
            if (gameObject.layer == GameManager.LAYER_MASK_VEHICLE && GetComponent<Vehicle>() != null)
            {
                // While the bus already holds a vehicle, a second vehicle's trigger returns here,
                // so there is no horn and no crash report either.
                if (BusController.Instance.kCrashVehicle != null) return;

                Vehicle vehicle = gameObject.GetComponent<Vehicle>();

                // In Crazy mode the vehicle is never stored, so the early return above does not
                // block later vehicles.
                if (PlayManager.Instance.kCurrentMode != CommonEnum.ModeType.Crazy)
                {
                    BusController.Instance.kCrashVehicle = vehicle;
                }

                // The integer Random.Range upper bound is exclusive: car and truck horns use
                // suffixes 0 to 2, and the container horn always uses 0.
                switch (vehicle.kHornType)
                {
                    case Vehicle.Horn.Car:
                        {
                            SoundManager.Instance.PlayEffect("Car_Horn" + UnityEngine.Random.Range(0, 3));
                            break;
                        }
                    case Vehicle.Horn.Container:
                        {
                            SoundManager.Instance.PlayEffect("Container_Horn" + UnityEngine.Random.Range(0, 1));
                            break;
                        }
                    case Vehicle.Horn.Truck:
                        {
                            SoundManager.Instance.PlayEffect("Truck_Horn" + UnityEngine.Random.Range(0, 3));
                            break;
                        }
                }
            }

            if (!kIsCrash)
            {
                SoundManager.Instance.Crash();
                PlayManager.Instance.Crash();
                StartCoroutine(CrashBlinkUpdate());
            }
        }
    }

    private void OnTriggerExit(Collider _col)
    {
        if (_col.gameObject.layer == GameManager.LAYER_MASK_PLAYER)
        {
            // Releases the held vehicle only if it is this one.
            if (gameObject.layer == GameManager.LAYER_MASK_VEHICLE && BusController.Instance.kCrashVehicle == gameObject.GetComponent<Vehicle>())
            {
                BusController.Instance.kCrashVehicle = null;
            }

            // Each exit starts its own three-second timer that clears the flag, which also ends a
            // running blink loop.
            StartCoroutine(CrashRelease());
        }
    }

    private IEnumerator CrashRelease()
    {
        float curTime = 0f;

        while (curTime < 3f)
        {
            curTime += Time.deltaTime;

            yield return null;
        }

        kIsCrash = false;
    }
}
