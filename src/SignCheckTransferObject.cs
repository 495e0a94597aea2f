/// <summary>
/// Static class holding one flag, IsBackActionForSignCheck, which defaults to false.
/// </summary>
public static class SignCheckTransferObject
{
    public static bool IsBackActionForSignCheck;
}
