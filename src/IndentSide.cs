/// <summary>
/// Enumerates two indent sides: Left at zero and Right at one.
/// </summary>
public enum IndentSide
{
    Left,
    Right
}
