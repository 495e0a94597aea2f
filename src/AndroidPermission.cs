/// <summary>
/// Enumerates two Android permissions: Camera at zero and Files at one.
/// </summary>
public enum AndroidPermission
{
    Camera,
    Files
}
