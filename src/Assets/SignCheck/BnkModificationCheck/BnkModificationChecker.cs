/*
 * Unity component that checks whether a photographed banknote of a given nominal is the
 * modification the app expects, and shows a warning panel if not. CheckBnkModification passes the
 * photo to the finder for that nominal. Any result other than the expected one fills the warning
 * text and sample image through ActivateWarning. CloseModificationWarning hides the panel and
 * resets the camera through MiniCam.
 */
using Assets.Resources.StringResources;
using Assets.Scripts;
using Assets.SignCheck.BnkModificationCheck;
using OpenCVForUnity;
using PedestrianDetection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Assets.SignCheck.BnkModificationCheck
{
    public class BnkModificationChecker : MonoBehaviour
    {
        public Bnk1000ModifFinder Bnk1000ModifFinder;
        public Bnk2000Finder Bnk2000Finder;
        public Bnk5000ModifFinder Bnk5000ModifFinder;
        public GameObject BnkNotFoundWarningElements;
        public Text WarningText;
        public RawImage BnkImage;
        public Texture2D Bnk5000Photo;
        public Texture2D Bnk2000Photo;
        public Texture2D Bnk1000Photo;
        public NatCamU.Examples.MiniCam MiniCam;


        /// <summary>
        /// The warning panel starts hidden. The three finders are always created here, replacing
        /// anything assigned to these public fields in the inspector.
        /// </summary>
        public void Start()
        {
            BnkNotFoundWarningElements.gameObject.SetActive(false);
            Bnk1000ModifFinder = new Bnk1000ModifFinder();
            Bnk2000Finder = new Bnk2000Finder();
            Bnk5000ModifFinder = new Bnk5000ModifFinder();
        }

        /// <summary>
        /// Returns true only for the accepted result: Year2010 for 5000 and 1000, and Year2017 for
        /// 2000.
        /// </summary>
        public bool CheckBnkModification(Mat photo, Nominal bnkNominal)
        {
            switch (bnkNominal)
            {
                case Nominal.Bnk5000:
                    var result5 = Bnk5000ModifFinder.FindModification(photo);
                    if(result5 == Modification.Year2010)
                    {
                        return true;
                    }
                    break;
                case Nominal.Bnk2000:
                    var result2 = Bnk2000Finder.FindModification(photo);
                    if (result2 == Modification.Year2017)
                    {
                        return true;
                    }
                    break;
                case Nominal.Bnk1000:
                    var result1 = Bnk1000ModifFinder.FindModification(photo);
                    if (result1 == Modification.Year2010)
                    {
                        return true;
                    }
                    break;
                default:
                    break;
            }
            // Reached for Unknown, for any other year and for an unhandled nominal. For an
            // unhandled nominal, ActivateWarning changes nothing on screen.
            ActivateWarning(bnkNominal);
            return false;
        }

        private void ActivateWarning(Nominal bnkNominal)
        {
            // 5000 and 1000 fill this template with nominal and year. 2000 uses a separate
            // template that takes only the nominal.
            var messageTemplate = StringResourcesHelper.GetResource(StringResources.BnkModificationWarningText);
            string message = string.Empty;
            Texture2D bnkImage = null;
            switch (bnkNominal)
            {
                case Nominal.Bnk5000:
                     message = string.Format(messageTemplate, "5000", "2010");
                    bnkImage = Bnk5000Photo;
                    break;
                case Nominal.Bnk2000:
                    var template = StringResourcesHelper.GetResource(StringResources.BnkWarningText);
                    message = string.Format(template, "2000");
                    bnkImage = Bnk2000Photo;
                    break;
                case Nominal.Bnk1000:
                    message = string.Format(messageTemplate, "1000", "2010");
                    bnkImage = Bnk1000Photo;
                    break;
                default:
                    // Returns before the UI is touched, so an unhandled nominal never shows an
                    // empty warning.
                    return;
            }
            WarningText.text = message;
            BnkImage.texture = bnkImage;
            BnkNotFoundWarningElements.gameObject.SetActive(true);
        }

        public void CloseModificationWarning()
        {
            BnkNotFoundWarningElements.gameObject.SetActive(false);
            
            MiniCam.ResetButtonClick();
        }
    }
}
