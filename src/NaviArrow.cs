/*
 * Guide arrow placed at a distance along a track curve. SetTrack lays out three trace units at 2
 * units behind, at, and 2 units ahead of that distance, each facing along the curve. FixedUpdate
 * then fades each unit's sprite on a staggered one-second cycle. The middle unit's position and
 * facing are what Map.NearNavClose uses to place the bus. Awake builds the trace data, and
 * SetTrack requires at least three trace units.
 */
using System.Collections.Generic;
using UnityEngine;

public class NaviArrow : MonoBehaviour
{
    public bool kIsPlay = false;

    public TrackCurve mCurve;

    private float mCurDistWay = 0;
    private float mTotalDistWay = 0;

    public List<GameObject> kTraceUnitList = new List<GameObject>();
    public List<GameData.NaviTraceData> kTraceDataList = new List<GameData.NaviTraceData>();

    private float mTraceDurationTime = 1;

    void Awake()
    {
        // Spreads the start times evenly over the cycle. Example: with three units the times are
        // 0, 0.333 and 0.667, so the fades run one after another.
        float interval = mTraceDurationTime / kTraceUnitList.Count;
        for(int i = 0; i < kTraceUnitList.Count; ++i)
        {
            GameData.NaviTraceData data = new GameData.NaviTraceData();
            data.unit = kTraceUnitList[i];
            data.unit.SetActive(false);
            data.sprite = kTraceUnitList[i].GetComponentInChildren<SpriteRenderer>();
            data.time = interval * i;
            kTraceDataList.Add(data);
        }
    }

    void Start()
    {
    }

    void OnDisable()
    {
        // A pooled arrow stops updating until SetTrack gives it a curve again.
        mCurve = null;
    }

    void FixedUpdate()
    {
        if (kIsPlay == false)
        {
            return;
        }

        if(mCurve == null)
        {
            return;
        }

        for (int i = 0; i < kTraceDataList.Count; ++i)
        {
            GameData.NaviTraceData data = kTraceDataList[i];
            data.time -= Time.deltaTime;
            // Alpha equals the remaining time divided by the duration, so it fades from 1 toward
            // 0. It stays at or below zero for the last 0.15 s before the timer resets to 1.
            if (data.time <= -0.15f)
            {
                data.time = mTraceDurationTime;
            }
            Color color = kTraceDataList[i].sprite.color;
            color.a = data.time / mTraceDurationTime;
            kTraceDataList[i].sprite.color = color;
        }
    }

    public Vector3 Forward()
    {
        return kTraceDataList[1].unit.transform.forward;
    }

    public Vector3 Position()
    {
        return kTraceDataList[1].unit.transform.position;
    }

    public void SetTrack(TrackCurve _curve, float _curDist = 0)
    {
        mCurve = _curve;
        // The full length is used to clamp the forward trace unit.
        mTotalDistWay = mCurve.ToLength(mCurve.pointCount - 1);

        mCurDistWay = _curDist;

        Vector3 curPos = mCurve.GetPointAtDistance(mCurDistWay);
        transform.position = curPos;

        float apart = 2;
        float pre = mCurDistWay - apart;
        // Near the start, the rear unit clamps to distance 0. Example: a distance of 1 places it
        // at 0.
        if(pre < 0)
        {
            pre = 0;
        }
        Vector3 prePos = mCurve.GetPointAtDistance(pre);
        // Sampling 0.001 further along the curve gives the local tangent, which each unit is
        // turned to face.
        Vector3 disPrePos = mCurve.GetPointAtDistance(pre + 0.001f);

        kTraceDataList[0].unit.transform.position = prePos;
        kTraceDataList[0].unit.transform.forward = disPrePos - prePos;
        kTraceDataList[0].unit.SetActive(true);

        prePos = mCurve.GetPointAtDistance(mCurDistWay);
        disPrePos = mCurve.GetPointAtDistance(mCurDistWay + 0.001f);

        kTraceDataList[1].unit.transform.position = prePos;
        kTraceDataList[1].unit.transform.forward = disPrePos - prePos;
        kTraceDataList[1].unit.SetActive(true);

        pre = mCurDistWay + apart;
        // Near the end, the front unit clamps to 0.01 before the end, which leaves room for the
        // tangent sample. Example: a distance of 39 on a curve 40 long puts it at 39.99.
        if (pre > mTotalDistWay)
        {
            pre = mTotalDistWay - 0.01f;
        }

        prePos = mCurve.GetPointAtDistance(pre);
        disPrePos = mCurve.GetPointAtDistance(pre + 0.001f);

        kTraceDataList[2].unit.transform.position = prePos;
        kTraceDataList[2].unit.transform.forward = disPrePos - prePos;
        kTraceDataList[2].unit.SetActive(true);
    }
}
