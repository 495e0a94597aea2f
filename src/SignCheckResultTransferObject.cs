/*
 * Static fields hold a SignCheckResult, a partial result string and a back-action flag.
 */
using Assets.SignCheck;
using Assets.Utils;

public static class SignCheckResultTransferObject
{
    public static SignCheckResult SignCheckResult;
    public static string SignCheckResultPartialString;
    public static bool IsBackActionForSignCheckResult;
}
