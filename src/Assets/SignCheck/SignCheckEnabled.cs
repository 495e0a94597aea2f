/*
 * Decides whether a banknote's nominal and modification pair has a sign check, accepting only 5000
 * of 2010, 2000 of 2017 and 1000 of 2010.
 */
using Assets.Scripts;

namespace Assets.SignCheck
{
    public static class SignCheckEnabled
    {
        public static bool IsSignCheckEnabled(Banknote bnk, string side)
        {
            if (bnk.Nominal == Nominal.Bnk5000 && bnk.Modification == Modification.Year2010)
            {
                return true;
            }
            if (bnk.Nominal == Nominal.Bnk2000 && bnk.Modification == Modification.Year2017)
            {
                return true;
            }
            if (bnk.Nominal == Nominal.Bnk1000 && bnk.Modification == Modification.Year2010)
            {
                return true;
            }
            // Any other pair, an Unknown nominal included, yields false.
            return false;
        }
    }
}
