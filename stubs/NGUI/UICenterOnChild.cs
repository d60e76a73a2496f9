// Plain stand-in for the NGUI interface library's UICenterOnChild: CenterOn(t) moves the scroll view above it so
// that t sits in the middle, sets centeredObject and raises onCenter at once; the move settles (no animation here)
// and onFinished is raised on the next frame in which this component updates. Switched on, it centres on the
// active child nearest the middle, as NGUI does.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);

    public OnCenterCallback onCenter;
    public SpringPanel.OnFinished onFinished;

    private GameObject mCenteredObject;
    private bool mMoving;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public void CenterOn(Transform target)
    {
        UIScrollView scrollView = GetComponentInParent<UIScrollView>();
        if (scrollView != null)
        {
            scrollView.MoveToCentre(target.position);
        }
        mCenteredObject = target.gameObject;
        mMoving = true;
        if (onCenter != null)
        {
            onCenter(mCenteredObject);
        }
    }

    private void OnEnable()
    {
        UIScrollView scrollView = GetComponentInParent<UIScrollView>();
        Transform nearest = null;
        float best = float.MaxValue;
        for (int i = 0; scrollView != null && i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            float distance = scrollView.DistanceFromCentre(child.position);
            if (child.gameObject.activeSelf && distance < best)
            {
                best = distance;
                nearest = child;
            }
        }
        if (nearest != null)
        {
            CenterOn(nearest);
        }
    }

    private void Update()
    {
        if (!mMoving)
        {
            return;
        }
        mMoving = false;
        if (onFinished != null)
        {
            onFinished();
        }
    }
}
