// Plain stand-in for the NGUI interface library's UIPlaySound: the click-sound component a button carries.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
}
