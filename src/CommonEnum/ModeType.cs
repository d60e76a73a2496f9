/*
 * Game modes. None is -1, and Max counts the three modes.
 */
namespace CommonEnum
{
    public enum ModeType
    {
        None = -1,
        NormalAndTraing,
        AccidentFree,
        Crazy,
        Max
    }
}
