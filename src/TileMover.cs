/*
 * Holds per-tile width and height tags and an attach offset, all hidden from the inspector; each
 * enum value equals the metre count it names.
 */
using UnityEngine;

public class TileMover : MonoBehaviour
{
    public enum Type
    {
        None = -1,
        x20m = 20,
        x40m = 40,
        x60m = 60,
        x80m = 80,
        x100m = 100,
        x120m = 120,
        x140m = 140,
        x160m = 160,
        x180m = 180,
        x200m = 200,
        x240m = 240,
        
    }

    [HideInInspector]
    public Type kHeight = Type.None;

    [HideInInspector]
    public Type kWidth = Type.None;

    [HideInInspector]
    public float kAttachOffSetDist = 2.5f;
}
