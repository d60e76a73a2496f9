/*
 * Scene kinds. None is -1, and Max counts the three scenes.
 */
namespace CommonEnum
{
    public enum SceneType
    {
        None = -1,
        Common,
        Lobby,
        Stage,
        Max
    }
}
