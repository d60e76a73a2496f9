// Plain stand-in for the NGUI interface library's UISlider: a progress bar the player could drag.
public class UISlider : UIProgressBar
{
}
