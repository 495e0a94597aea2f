/*
 * Enumerates Year1997 through Year2020 at zero to nine, then NULL, Unknown and NotComplete.
 */
namespace Assets.Scripts
{
    public enum Modification
    {
        /// <summary>
        /// Year1997 is zero, so it is the default value, not NULL.
        /// </summary>
        Year1997,
        Year2001,
        Year2004,
        Year2010,
        Year2014,
        Year2015,
        Year2017,
        Year2018,
        Year2019,
        Year2020,
        NULL,
        Unknown,
        NotComplete
    }
}
