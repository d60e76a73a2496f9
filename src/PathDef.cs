/// <summary>
/// String constants for record keys and resource folder prefixes. The folder prefixes end in a
/// slash, so a file name can be appended directly.
/// </summary>
public static class PathDef
{
    public const string REC_CLEAR_COURSE = "ClearCourse";
    public const string REC_COURSE_STAR = "CourseStar";

    public const string SOUND_VOICE = "Sound/Voice/";
    public const string SOUND_BGM = "Sound/BGM/";
    public const string SOUND_AMBIENT = "Sound/Ambient/";
    public const string SOUND_EFFECT = "Sound/Effect/";

    public const string MODEL = "Models/";
    public const string PARTICLE = "Particle/";
}
