/*
 * Enumerates sign-check outcomes with NULL at zero, and a static class keeps a back-action flag
 * and the last result.
 */
namespace Assets.SignCheck
{
    public enum SignCheckResult
    {
        NULL,
        Original,
        Imitation,
        TryAgain
    }

    public static class SignCheckerBackController
    {
        public static bool IsBackActionForSignCheckResult;
        public static SignCheckResult LastSignCheckResult;
    }
}
