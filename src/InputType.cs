/// <summary>
/// Enumerates input kinds, with IDLE at zero, then SWIPE and TOUCH.
/// </summary>
public enum InputType
{
    IDLE,
    SWIPE,
    TOUCH
}
