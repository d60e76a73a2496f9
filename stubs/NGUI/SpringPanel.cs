// Plain stand-in for the NGUI interface library's SpringPanel: here only the shape of its "arrived" callback,
// which UICenterOnChild raises when its move has settled.
public static class SpringPanel
{
    public delegate void OnFinished();
}
