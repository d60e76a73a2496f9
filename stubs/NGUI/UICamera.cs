// Plain stand-in for the NGUI interface library's UICamera: the component whose enabled flag lets a UI camera take input.
using UnityEngine;

public class UICamera : MonoBehaviour
{
}
