/*
 * Blinks two child lenses on a repeating timer that starts in Awake. General vehicles flash both
 * lenses together, while the others alternate left and right.
 */
using UnityEngine;

public class EmergencyLight : MonoBehaviour
{
    private GameObject mLeftLens;
    private GameObject mRightLens;

    public float kBlinkInterval = 0.5f;

    public bool kGeneralVehicle = false;

    private void Awake()
    {
        // The first two children are taken as the lenses, and both start off.
        mLeftLens = transform.GetChild(0).gameObject;
        mLeftLens.SetActive(false);

        mRightLens = transform.GetChild(1).gameObject;
        mRightLens.SetActive(false);

        // The interval is read once here, so changing kBlinkInterval later has no effect.
        InvokeRepeating("Blink", 0f, kBlinkInterval);
    }

    // Use this for initialization	
    void Start() { }

    // Update is called once per frame
    void Update() { }

    private void Blink()
    {
        if (kGeneralVehicle)
        {
            if (mLeftLens.activeSelf && mRightLens.activeSelf)  // 양쪽 램프 다 켜진 상태
            {
                mLeftLens.SetActive(false);
                mRightLens.SetActive(false);
            }
            else   // 양쪽 다 꺼진 상태
            {
                mLeftLens.SetActive(true);
                mRightLens.SetActive(true);
            }
        }
        else if (!mLeftLens.activeSelf)   // 왼쪽 램프 꺼진 상태
        {
            // Alternating mode: if the left lens is off, it turns on and the right turns off;
            // otherwise the two swap.
            mLeftLens.SetActive(true);
            mRightLens.SetActive(false);
        }
        else
        {
            mLeftLens.SetActive(false);
            mRightLens.SetActive(true);
        }
    }
}
