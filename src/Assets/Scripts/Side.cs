/*
 * Enumerates sides: Front at zero, Back at one and Unknown at two.
 */
namespace Assets.Scripts
{
    public enum Side
    {
        Front,
        Back,
        Unknown

    }
}
