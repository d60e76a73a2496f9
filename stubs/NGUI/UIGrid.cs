// Plain stand-in for the NGUI interface library's UIGrid: Reposition lays every child out in child order, one cell
// apart, in a row (Horizontal) or a column going down (Vertical).
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            float z = child.localPosition.z;
            if (arrangement == Arrangement.Horizontal)
            {
                child.localPosition = new Vector3(cellWidth * i, 0f, z);
            }
            else
            {
                child.localPosition = new Vector3(0f, -cellHeight * i, z);
            }
        }
    }
}
