/*
 * Enumerates languages: NULL, Rus and Eng at zero to two, and Auto at 1000.
 */
namespace Assets.Scripts
{
    public enum Language
    {
        NULL,
        Rus,
        Eng,
        Auto=1000,
    }
}
