/// <summary>
/// Enumerates Android features; the only member is Camera, at value zero.
/// </summary>
public enum AndroidFeature
{
    Camera
}
