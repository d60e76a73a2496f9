/*
 * Enums for tween playback: direction, what to disable or enable around playback, and the input
 * events that can start it.
 */
namespace AnimationOrTween
{
    public enum Direction
    {
        Reverse = -1,
        /// <summary>
        /// Toggle is 0 and Forward is 1, so the three directions carry the signs -1, 0 and +1.
        /// </summary>
        Toggle,
        Forward
    }
    public enum DisableCondition
    {
        DisableAfterReverse = -1,
        DoNotDisable,
        DisableAfterForward
    }
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState
    }
    public enum Trigger
    {
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse
    }
}
