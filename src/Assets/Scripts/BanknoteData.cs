/*
 * Carries Nominal, Modification and Side as strings, a selected SignType and a Types bool array.
 */
using Assets.Scripts;

namespace Assets.Scripts
{
    public struct BanknoteData
    {
        public string Nominal;
        public string Modification;
        public string Side;
        public SignType SelectedSignType;
        public bool[] Types;
    }
}
