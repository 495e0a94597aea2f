/*
 * Runs a sign check on one or two banknote photos on a worker thread and shows the result in the
 * UI. Start picks the banknote from DataTransferer and sets the dropdown, whose index 0, 1 or 2
 * then selects 5000-2010, 2000-2017 or 1000-2010 in CheckSign. CheckSign stores the photos and
 * banknote numbers in fields; the worker reads them, calls the matching per-nominal checker and
 * writes _findResult. Update polls the thread each frame and, once it has ended, hands _findResult
 * to the UI on the main thread and then disposes its Mats.
 */
using OpenCVForUnity;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Threading;
using Assets.Scripts;
using PedestrianDetection;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using Random = UnityEngine.Random;

namespace Assets.SignCheck
{
    public class SignChecker : MonoBehaviour
    {
        public WaveAtomNetworks WaveAtomNetworks = new WaveAtomNetworks();
        public PatternNetworks PatternNetworks = new PatternNetworks();
        public SparkSolver SparkSolver;
        public SignCheckerUI SignCheckerUI;
        /// <summary>
        /// Field initializers run before the constructor body, so BnkCropper already exists when it
        /// is initialised and handed to SparkSolver; the worker calls its DisposeMats after each
        /// check.
        /// </summary>
        public BnkCropper BnkCropper = new BnkCropper();

        public Nominal CurrentBnkNominal = Nominal.Unknown;

	    /// <summary>
	    /// Set by CheckSign and cleared by Update once the thread is no longer alive, so a non-null
	    /// value means a check is still pending.
	    /// </summary>
	    private Thread _signCheckThread;
        private Mat _currentOpenCVMatPos1;
	    private Mat _currentOpenCVMatPos2;
        private int _nominal, _modif, _side;
        private FindResult _findResult;
	    /// <summary>
	    /// Taken on the main thread when a check begins and passed to SaveFieldMats together with
	    /// the result.
	    /// </summary>
	    private DateTime _startDetectDateTime = default(DateTime);

        public SignChecker()
        {
			BnkCropper.InitBnkCropper();
            SparkSolver = new SparkSolver(BnkCropper);
        }

        public void Start()
        {
            // If any of the three transferred strings is empty, the scene falls back to 2000 of
            // 2017, side 1, which the second branch below then matches.
            if (string.IsNullOrEmpty(DataTransferer.TransferObject.Nominal) ||
                string.IsNullOrEmpty(DataTransferer.TransferObject.Modification) ||
                string.IsNullOrEmpty(DataTransferer.TransferObject.Side))
            {
                DataTransferer.TransferObject = new BanknoteData()
                {
                    Nominal = "2000",
                    Modification = "2017",
                    Side = "1"
                };
            }
            var bnkData = DataTransferer.TransferObject;

			// A pair other than these three leaves the dropdown value and CurrentBnkNominal
			// unchanged.
			if (bnkData.Nominal == "5000" && bnkData.Modification == "2010")
			{
				SignCheckerUI.BnkDropdown.value = 0;
                CurrentBnkNominal = Nominal.Bnk5000;
            }
			if (bnkData.Nominal == "2000" && bnkData.Modification == "2017")
			{
				SignCheckerUI.BnkDropdown.value = 1;
                CurrentBnkNominal = Nominal.Bnk2000;
            }
			if (bnkData.Nominal == "1000" && bnkData.Modification == "2010")
			{
				SignCheckerUI.BnkDropdown.value = 2;
                CurrentBnkNominal = Nominal.Bnk1000;
            }

            SignCheckerUI.WaitIndicator.gameObject.SetActive(false);
            // Runs the UI's dropdown handler for the value just set.
            SignCheckerUI.BnkDropdownValueChanged();
        }

        public void Update()
        {
			// Polling IsAlive here keeps result handling on Unity's main thread, where UI objects
			// may be touched; the reference is cleared first so the finish handler runs once per
			// check.
			if (_signCheckThread != null)
            {
                if (!_signCheckThread.IsAlive)
                {
					_signCheckThread = null;
					OnSignCheckThreadFinished();
                }
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SignCheckerUI.OnBackClick();
            }
        }

        public bool IsNeedTwoPositionsForScan()
        {
            int result = SignCheckerUI.BnkDropdown.value;

            // All three listed banknotes need two positions, so only a dropdown index outside 0 to
            // 2 gives false.
            return result == 0 || result == 1 || result == 2;
        }

        internal bool CheckSign(Mat photoPos1, Mat photoPos2 = null)
        {
			_startDetectDateTime = DateTime.Now;
            // Every case passes side 1; an index outside 0 to 2 logs an error, starts no thread
            // and returns false.
            switch (SignCheckerUI.BnkDropdown.value)
            {
                case 0:
                    {
                        CheckSign(photoPos1, photoPos2, 5000, 2010, 1);
                        break;
                    }
                case 1:
                    {
                        CheckSign(photoPos1, photoPos2, 2000, 2017, 1);
                        break;
                    }
                case 2:
                {
                    CheckSign(photoPos1, photoPos2, 1000, 2010, 1);
                    break;
                }
                default:
                    {
                        Debug.LogError("BNKRF Unknown banknote!");
                        return false;
                    }
            }
            return true;
        }

        internal void CheckSign(Mat photoPos1, Mat photoPos2, int nominal, int modif, int side)
	    {
            _currentOpenCVMatPos1 = photoPos1;
			// When no second photo is given the field stays null: the worker clears it once it has
			// disposed the earlier Mat.
			if (photoPos2 != null)
			{
				_currentOpenCVMatPos2 = photoPos2;
			}
            _nominal = nominal;
            _modif = modif;
            _side = side;
			// Preset so a result object exists even when no checker branch matches in the worker;
			// that result is then shown with RunTime and CurrentBnk filled in.
			_findResult = new FindResult("ERROR");
			_signCheckThread = new Thread(CheckSignInThread);
			SignCheckerUI.WaitIndicator.gameObject.SetActive(true);
			// Restarts the wait animation from its first frame on layer 0.
			SignCheckerUI.WaitIndicator.GetComponent<Animator>().Play("WaitRingStartAnimation",0, 0f);
			// All fields above must be set before the thread starts, because the worker reads them
			// directly.
			_signCheckThread.Start();
	    }

        private void ClearTexture(Texture2D texture)
        {
            if (texture == null)
            {
                return;
            }

            texture.LoadImage(new byte[0]);//erase texture from RAM
            Destroy(texture);//erase texture from VRAM
            texture = null;
        }

        private void CheckSignInThread()
        {
			var startDateTime = DateTime.Now;
            try
            {
                // At most one branch matches; any other pair keeps the preset ERROR result.
                if (_nominal == 5000 && _modif == 2010)
                {
					_findResult = Front5000_2010_SignChecker.CheckSign(_currentOpenCVMatPos1, _currentOpenCVMatPos2, this);
                }
                if (_nominal == 2000 && _modif == 2017)
                {
					_findResult = Front2000SignChecker.CheckSign(_currentOpenCVMatPos1, _currentOpenCVMatPos2, this);
                }
                if (_nominal == 1000 && _modif == 2010)
                {
					_findResult = Front1000SignChecker.CheckSign(_currentOpenCVMatPos1, _currentOpenCVMatPos2, this);
                }
            }
            catch (Exception)
            {
                // Catching here keeps an exception from a checker from ending the thread
                // unhandled, so the disposal and timing below still run.
                _findResult = new FindResult("Exception");
            }
            BnkCropper.DisposeMats();
			var finishDateTime = DateTime.Now;
			var runTime = finishDateTime - startDateTime;
	        _findResult.RunTime = runTime;
			// For example, 2000, 2017 and side 1 give "2000-2017-1".
			_findResult.CurrentBnk = String.Format("{0}-{1}-{2}", _nominal, _modif, _side);

            // The worker takes over the input photos once CheckSign hands them on and disposes
            // them here after the check.
            _currentOpenCVMatPos1.Dispose();
            if (_currentOpenCVMatPos2 != null)
            {
                _currentOpenCVMatPos2.Dispose();
                _currentOpenCVMatPos2 = null;
            }
        }

	    private void OnSignCheckThreadFinished()
	    {
		    SignCheckerUI.UpdateResultPanel(_findResult);
            if (SignCheckerUI.DebugToggle.isOn)
            {
                SaveFieldMats(_startDetectDateTime, _findResult);
            }
			// Result Mats are released only after the UI update and the optional save have used
			// them.
			if (_findResult != null)
				_findResult.DisposeResultMats();
	    }

	    private void SaveFieldMats(DateTime startDetectDateTime, FindResult findResult)
	    {
	    }

        public void OnResultPanelRightClick()
        {
            SignCheckerUI.ResultPanel.gameObject.SetActive(false);
            WriteResultToLog(true);
        }

        public void OnResultPanelNotRightClick()
        {
            SignCheckerUI.ResultPanel.gameObject.SetActive(false);
            WriteResultToLog(false);
        }

		internal void WriteResultToLog(bool? isTrue)
	    {
	    }
    }
}
