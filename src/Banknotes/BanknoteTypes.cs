/*
 * Enumerates banknote types with explicit values: None is zero, Bnk5000 and Bnk1000 take a front
 * and a back value per year at one to ten, and Bnk2000 through Bnk50 take eleven to fifteen.
 */
namespace Banknotes
{
    public enum BanknoteTypes
    {
        None = 0,
        Bnk5000_Front_2010 = 1,
        Bnk5000_Back_2010 = 2,
        Bnk5000_Front_1997 = 3,
        Bnk5000_Back_1997 = 4,
        Bnk1000_Front_2010 = 5,
        Bnk1000_Back_2010 = 6,
        Bnk1000_Front_2004 = 7,
        Bnk1000_Back_2004 = 8,
        Bnk1000_Front_1997 = 9,
        Bnk1000_Back_1997 = 10,
        Bnk2000 = 11,
        Bnk500 = 12,
        Bnk200 = 13,
        Bnk100 = 14,
        Bnk50 = 15
    }
}
