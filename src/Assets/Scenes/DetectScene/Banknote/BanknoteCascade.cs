/*
 * Plain holder pairing one HOG cascade with the nominal, modification and side it is labelled
 * with, and a name.
 */
using Assets.Scenes.DetectScene.Cascades;
using Assets.Scripts;

namespace Assets.Scenes.DetectScene.Banknote
{
    public class BanknoteCascade
    {
        public HogCascade HogCascade;
        public Nominal Nominal;
        public Modification Modification;
        public Side Side;
        public string BnkName;
    }
}
