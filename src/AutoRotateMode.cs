/// <summary>
/// Enumerates rotate modes: NULL, Portrait and Landscape at zero to two, and Auto at 100.
/// </summary>
public enum AutoRotateMode
{
    NULL,
    Portrait,
    Landscape,
    Auto = 100
}
