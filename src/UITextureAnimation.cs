/*
 * Flip-book animation for a UITexture. Play spreads kDuration evenly over kTextureList, and a
 * coroutine swaps the textures in a loop on real time, optionally restarting a UITweener.
 * Disabling the object stops the loop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITextureAnimation : MonoBehaviour
{
    private UITexture mTexture;
    public Texture2D[] kTextureList = null;
    public float kDuration = 0.0f;

    public UITweener kTweener = null;
    public int kTweenerLoopCount = 0;
     

    private int mMaxTextureCount = 0;
    private float mOneFrameTick = 0.0f;

    void Awake()
    {
        mTexture = GetComponent<UITexture>();
    }

    void Start()
    {

    }

    void OnDisable()
    {
        StopAllCoroutines();
    }

    void Update()
    {

    }

    public void Play()
    {
        StopAllCoroutines();
        // Two seconds over 8 textures gives 0.25 s per frame. The list must be non-empty, and
        // Awake must already have set mTexture.
        mOneFrameTick = kDuration / kTextureList.Length;
        mMaxTextureCount = kTextureList.Length;
        StartCoroutine(AnimationUpdate());
    }

    private IEnumerator AnimationUpdate()
    {
        int curTextureIndex = 0;
        int curTweenerIndex = 0;
        mTexture.mainTexture = kTextureList[curTextureIndex];
        if (kTweener != null)
        {
            kTweener.ResetToBeginning();
            kTweener.PlayForward();
        }
        while (true)
        {
            // Realtime waits ignore Time.timeScale, so the animation keeps running while the game
            // is paused.
            yield return new WaitForSecondsRealtime(mOneFrameTick);
            curTextureIndex++;
            if (curTextureIndex >= mMaxTextureCount)
            {
                curTextureIndex = 0;
            }
            if (kTweener != null)
            {
                curTweenerIndex++;
                // With kTweenerLoopCount 3, the tweener restarts on every third frame change, and
                // 0 or 1 restarts it on every change.
                if(curTweenerIndex >= kTweenerLoopCount)
                {
                    curTweenerIndex = 0;
                    kTweener.ResetToBeginning();
                    kTweener.PlayForward();
                }
            }


            mTexture.mainTexture = kTextureList[curTextureIndex];
        }
    }
}
