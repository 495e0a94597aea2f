/*
 * Translates banknote enums to text and back. Enums become the Russian side labels or the bare
 * year and face-value strings, and strings from input or the database map back to enums. Parsing
 * is exact string matching, so unmatched text yields the Unknown member of each enum. Unlisted
 * members get an empty string as their name.
 */
namespace Assets.Scripts
{
    public static class Convertors
    {
        /// <summary>
        /// Lower-case labels for the front and the back; Banknote.GetBnkFullName uses capitalised
        /// labels of its own.
        /// </summary>
        public static string GetSideName(Side side)
        {
            switch (side)
            {
                case Side.Front:
                    return "лицо";
                case Side.Back:
                    return "оборот";
            }
            return string.Empty;
        }

        /// <summary>
        /// Gives the same digits as Banknote.GetModificationLong but as text, with an empty string
        /// where that method gives 0.
        /// </summary>
        internal static string GetModificationName(Modification modification)
        {
            switch (modification)
            {
                case Modification.Year1997: return "1997";
                case Modification.Year2001: return "2001";
                case Modification.Year2004: return "2004";
                case Modification.Year2010: return "2010";
                case Modification.Year2014: return "2014";
                case Modification.Year2015: return "2015";
                case Modification.Year2017: return "2017";
                case Modification.Year2018: return "2018";
                case Modification.Year2019: return "2019";
                case Modification.Year2020: return "2020";
            }
            return string.Empty;
        }

        /// <summary>
        /// Face value as digits; for example, Bnk500 gives "500".
        /// </summary>
        internal static string GetNominalName(Nominal nominal)
        {
            switch (nominal)
            {
                case Nominal.Bnk5000: return "5000";
                case Nominal.Bnk2000: return "2000";
                case Nominal.Bnk1000: return "1000";
                case Nominal.Bnk500: return "500";
                case Nominal.Bnk200: return "200";
                case Nominal.Bnk100: return "100";
                case Nominal.Bnk50: return "50";
                case Nominal.Bnk10: return "10";
                case Nominal.Bnk5: return "5";
            }
            return string.Empty;
        }

        /// <summary>
        /// Inverse of GetNominalName: "500" gives Bnk500, while " 500" or "500.0" give Unknown
        /// because no trimming or numeric parsing is done.
        /// </summary>
        internal static Nominal GetNominalByStr(string nominal)
        {
            switch (nominal)
            {
                case "5":
                    return Nominal.Bnk5;
                case "10":
                    return Nominal.Bnk10;
                case "50":
                    return Nominal.Bnk50;
                case "100":
                    return Nominal.Bnk100;
                case "200":
                    return Nominal.Bnk200;
                case "500":
                    return Nominal.Bnk500;
                case "1000":
                    return Nominal.Bnk1000;
                case "2000":
                    return Nominal.Bnk2000;
                case "5000":
                    return Nominal.Bnk5000;
            }
            return Nominal.Unknown;
        }

        /// <summary>
        /// Parses a year string; unlisted years give Modification.Unknown.
        /// </summary>
        internal static Modification GetModificationByStr(string modification)
        {
            // Only the exact four-digit text matches, so "97" or " 2004" give Unknown.
            switch (modification)
            {
                case "1997":
                    return Modification.Year1997;
                case "2001":
                    return Modification.Year2001;
                case "2004":
                    return Modification.Year2004;
                case "2010":
                    return Modification.Year2010;
                case "2014":
                    return Modification.Year2014;
                case "2015":
                    return Modification.Year2015;
                case "2017":
                    return Modification.Year2017;
                case "2018":
                    return Modification.Year2018;
                case "2019":
                    return Modification.Year2019;
                case "2020":
                    return Modification.Year2020;
            }
            return Modification.Unknown;

        }

        /// <summary>
        /// Reads the same 1 and 2 side codes that Banknote.GetSideLong produces and that the
        /// picture queries compare against.
        /// </summary>
        internal static Side GetSideByStr(string side)
        {
            switch(side)
            {
                case "1":
                    return Side.Front;
                case "2":
                    return Side.Back;
            }
            return Side.Unknown;
        }
    }
}
