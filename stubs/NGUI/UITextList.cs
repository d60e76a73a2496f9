// Plain stand-in for the NGUI interface library's UITextList: the scrolling text window the log panel refers to.
using UnityEngine;

public class UITextList : MonoBehaviour
{
}
