/// <summary>
/// Declares a class with no members, so it has no behavior.
/// </summary>
public class IOSOpenSettingsController
{
}
