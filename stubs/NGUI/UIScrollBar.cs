// Plain stand-in for the NGUI interface library's UIScrollBar: the scroll bar the log panel refers to.
public class UIScrollBar : UISlider
{
}
