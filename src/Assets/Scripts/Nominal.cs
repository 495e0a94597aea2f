/*
 * Enumerates nominals from Bnk5000 at zero down to Bnk5, then Unknown.
 */
namespace Assets.Scripts
{
    public enum Nominal
    {
        Bnk5000,
        Bnk2000,
        Bnk1000,
        Bnk500,
        Bnk200,
        Bnk100,
        Bnk50,
        Bnk10,
        Bnk5,
        Unknown
    }
}
