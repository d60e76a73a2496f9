/*
 * UI languages. None means that no language has been chosen yet.
 */
namespace CommonEnum
{
    public enum Language
    {
        None,
        Korean,
        English,
        Japanese,
        Spanish,
        China
    }
}
