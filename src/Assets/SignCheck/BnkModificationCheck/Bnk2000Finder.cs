/*
 * Reports a 2000 banknote as the 2017 modification whenever a single whole-note HOG detector finds
 * it; no part of the note is measured. Mats made during detection are disposed before the result
 * is returned, and anything else, including an exception, gives Unknown.
 */
using Assets.Scripts;
using OpenCVForUnity;
using PedestrianDetection;
using System;

namespace Assets.SignCheck.BnkModificationCheck
{
    public class Bnk2000Finder : BnkAnalyser
    {
        internal HogFinder bnkHogFinder;

        public Bnk2000Finder()
        {
            bnkHogFinder = new HogFinder()
            {
                CascadePath = "SignCheck/Cascades/2000Front/hog_2000_front_fullbnk_64_44_800.vect",
                Name = "bnkHogFinder",
                Width = 64,
                Height = 44
            };
        }

        public bool FindBnkRect(Mat inputMat)
        {
            // Detection uses a copy 150 pixels wide. Only whether a hit exists matters, so the
            // rectangle is never mapped back to inputMat.
            var mat150 = OpenCvUtils.GetResizeMatByWidth(inputMat, 150);
            _matsForDispose.Add(mat150);
            var bnkResult = this.bnkHogFinder.FindOnlyOne(mat150);
            if (bnkResult == null)
            {
                return false;
            }

            return true;
        }

        public Modification FindModification(Mat inputMat)
        {
            try
            {
                DisposeMats();
                var isFind = FindBnkRect(inputMat);
                // Disposal happens right after detection, before the bool is turned into a
                // Modification.
                DisposeMats();

                if (!isFind)
                {
                    return Modification.Unknown;
                }
                else
                {
                    return Modification.Year2017;
                }
            }
            catch (Exception ex)
            {
                DisposeMats();
                return Modification.Unknown;
                
            }
        }
    }
}
