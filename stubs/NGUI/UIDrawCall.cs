// Plain stand-in for the NGUI interface library's UIDrawCall: the material copy a batch would be drawn with.
using UnityEngine;

public class UIDrawCall
{
    public Material dynamicMaterial { get; set; }
}
