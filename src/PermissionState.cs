/// <summary>
/// Enumerates permission states, with NULL at zero as the unset default.
/// </summary>
public enum PermissionState
{
    NULL,
    Accepted,
    NotAccepted,
    NotPossible
}
