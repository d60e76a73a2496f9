/*
 * Mission kinds. None is -1, so Training starts at 0.
 */
namespace CommonEnum
{
    public enum MissionType
    {
        None = -1,
        Training,
        Normal,
        AccidentFree,
        Crazy
    }
}
