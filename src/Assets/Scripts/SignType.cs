/*
 * Enumerates sign types, with NULL at zero and LumenSign through TouchSign at one to four.
 */
namespace Assets.Scripts
{
    public enum SignType
    {
        NULL,
        LumenSign,		
		LoupeSign,
        InclineSign,
        TouchSign
    }
}
