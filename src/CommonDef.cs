/// <summary>
/// Shared enums for transfer and rotation kinds, plus game-wide limits for missions, stars, stages,
/// pages and licences.
/// </summary>
public enum TransferType
{
    None,
    Position,
    Scale,
    Rotation,
    Alpha,
}

public enum RotationType
{
    Pivot,
    Self,
    Angle,
    Attack
}

public static class CommonDef
{
    /// <summary>
    /// Multiply a percentage by this to get a fraction, so 50 becomes 0.5.
    /// </summary>
    public const float TO_PERCENT_UNIT = 0.01f;

    public const int MAX_MISSION_CNT = 3;
    public const int MAX_COURSE_MISSION_CNT = 9; //1 stage = 3 course = 9 mission
    public const int MAX_STAR_COUNT = 3;

    public const int MAX_STAGE_COUNT = 10;

    public const int ONE_PAGE_STAGE_COUNT = 4;
    public const int MAX_PAGE_COUNT = 3;
    public const int MAX_LICENSE = 5;
}
