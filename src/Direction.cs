/// <summary>
/// Enumerates directions with INVALID at zero, so the default value is INVALID.
/// </summary>
public enum Direction
{
    INVALID,
    FORWARD,
    BACKWARD,
    RIGHT,
    LEFT
}
