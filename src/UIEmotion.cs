/*
 * Pools emotion icons shown over targets and keeps their draw depth in step with distance to the
 * stage camera. Express reuses an inactive child unit or clones the template, then records it in
 * the active list. FixedUpdate drops units that have become inactive, sorts the rest farthest
 * first and hands each its list index through SetDepth.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using StageEnum;

public class UIEmotion : MonoBehaviour
{
    public UIEmotionUnit kEmotionObject;
    private List<UIEmotionUnit> mEmotionActList = new List<UIEmotionUnit>();

    void Awake()
    {
        kEmotionObject.gameObject.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    void FixedUpdate()
    {
        if (mEmotionActList.Count == 0)
            return;

        // 정리
        for (int i = 0; i < mEmotionActList.Count; i++)
        {
            UIEmotionUnit unit = mEmotionActList[i];
            if (unit.gameObject.activeSelf == false)
            {
                // Stepping i back keeps the loop on the element that shifted into the removed
                // slot.
                mEmotionActList.RemoveAt(i);
                i--;
            }
        }
        for (int i = 0; i < mEmotionActList.Count; ++i)
        {
            float dist = Vector3.Distance(mEmotionActList[i].kTarget.position, StageCamera.Instance.transform.position);
            mEmotionActList[i].kDistToCamera = dist;
        }
        // 정렬
        mEmotionActList.Sort(delegate(UIEmotionUnit a, UIEmotionUnit b)
        {
            // Descending order: a farther unit sorts first and gets a lower index for SetDepth, so
            // nearer units receive higher values.
            if (a.kDistToCamera < b.kDistToCamera)
                return 1;
            else if (a.kDistToCamera > b.kDistToCamera)
                return -1;
            else
                return 0;
        });
        for (int i = 0; i < mEmotionActList.Count; ++i)
        {
            mEmotionActList[i].SetDepth(i);
        }
    }

    public void Express(Transform _target, StageEnum.Emotion _type)
    {
        // 꺼진 것을 찾는다.
        UIEmotionUnit[] units = GetComponentsInChildren<UIEmotionUnit>(true);
        // The search above includes inactive children, which is how hidden units are found for
        // reuse.
        UIEmotionUnit unit = null;
        for (int i = 0; i < units.Length; i++)
        {
            if (units[i].gameObject.activeSelf == false)
            {
                unit = units[i];
                break;
            }
        }

        // 없으면 넣고
        if (unit == null)
        {
            unit = GameObject.Instantiate(kEmotionObject);
            unit.transform.parent = transform;
            unit.transform.localScale = Vector3.one;
        }

        unit.Play(_target, _type);
        mEmotionActList.Add(unit);
    }

    public void Clear()
    {
        // Only forgets the units; it does not deactivate them.
        mEmotionActList.Clear();
    }

    public void Release(Transform _target)
    {
        for (int i = 0; i < mEmotionActList.Count; ++i)
        {
            // Every unit tracking _target is hidden and removed, not just the first.
            if (mEmotionActList[i].kTarget == _target)
            {
                mEmotionActList[i].gameObject.SetActive(false);
                mEmotionActList.RemoveAt(i);
                i--;
            }
        }
    }
}
