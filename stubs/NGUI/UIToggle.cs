// Plain stand-in for the NGUI interface library's UIToggle: keeps its value; turning a toggle on turns off every
// enabled toggle that shares its nonzero group; a click flips it, but one that is on in a group stays on.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    private static readonly List<UIToggle> sEnabled = new List<UIToggle>();

    public int group;

    private bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            if (!value || group == 0)
            {
                return;
            }
            sEnabled.RemoveAll(t => t == null);
            for (int i = 0; i < sEnabled.Count; i++)
            {
                UIToggle other = sEnabled[i];
                if (other != this && other.group == group)
                {
                    other.mValue = false;
                }
            }
        }
    }

    private void OnClick()
    {
        value = !mValue || group != 0;
    }

    private void OnEnable()
    {
        if (!sEnabled.Contains(this))
        {
            sEnabled.Add(this);
        }
    }

    private void OnDisable()
    {
        sEnabled.Remove(this);
    }
}
