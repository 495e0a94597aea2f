/*
 * Locates a front-side 2000 note and its reference marks with HOG detectors. It returns three
 * per-field results, a micro-element count and a black-white coefficient. FindFieldsForFile finds
 * the whole note on a copy scaled to width 150; FindNum2000Rect and FindNkaRect then search padded
 * crops around it and return full-image rects. The number rect anchors fields 1 and 2, the nka
 * rect anchors field 3, and both anchor the micro-element count. Intermediate mats go into the
 * inherited _matsForDispose list and hits into DebugDetectorResults, both reset at the start of
 * each run.
 */
using OpenCVForUnity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rect = OpenCVForUnity.Rect;

namespace PedestrianDetection
{
	/// <summary>
	/// Bnk2000Front.
	/// </summary>
	public class Bnk2000Front : BnkAnalyser, IBnkAnalyser
	{
		/// <summary>
		/// Each finder pairs a cascade with its window size; several also serve as the reference
		/// passed to AddPaddingToRect around rects they produced.
		/// </summary>
		internal HogFinder bnkHogFinder;
		HogFinder numFinder;
		HogFinder num0HogFinder;
		HogFinder num2HogFinder;
		HogFinder nkaHogFinder;
		HogFinder rosHogFinder;
		HogFinder microElsHogFinder;
		HogFinder microEls2HogFinder;
		HogFinder microTextHogFinder;


		/// <summary>
		/// Initializes a new instance of the <see cref="Bnk2000Front"/> class.
		/// </summary>
		public Bnk2000Front()
		{

			bnkHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/2000Front/hog_2000_front_fullbnk_64_44_800.vect",
				Name = "bnkHogFinder",
				Width = 64,
				Height = 44
			};

			numFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/2000Front/hog_2000_front_num_64_32.vect",
				Name = "numFinder",
				Width = 64,
				Height = 32
			};

			num0HogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/2000Front/hog_2000_front_num0_first_36_52.vect",
				Name = "num0HogFinder",
				Width = 36,
				Height = 52
			};

			num2HogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/2000Front/hog_2000_front_num2_first_36_52.vect",
				Name = "num2HogFinder",
				Width = 36,
				Height = 52
			};

			nkaHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/2000Front/hog_2000_front_nka_68_28.vect",
				Name = "nkaHogFinder",
				Width = 68,
				Height = 28
			};

			rosHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/2000Front/hog_2000_front_ros_68_28.vect",
				Name = "rosHogFinder",
				Width = 68,
				Height = 28
			};

			microElsHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/2000Front/hog_2000_front_microels_60_32_1000.vect",
				Name = "microElsHogFinder",
				Width = 60,
				Height = 32,
				Level = 1
			};

			microEls2HogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/2000Front/hog_2000_front_microels_v2_56_36_10000.vect",
				Name = "microEls2HogFinder",
				Width = 56,
				Height = 36,
				Level = 1
			};

			microTextHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/2000Front/hog_2000_microtext_sto_64_24_first.vect",
				Width = 64,
				Height = 24,
				Level = 0.7f,
			};

		}


		/// <summary>
		/// Crops a padded area around the number rect, scales it to width 80 and looks for one num0
		/// hit; no hit gives an error FindResult instead of null. The field rect is padded from the
		/// hit, rescaled to crop size and cut from matForFind itself, so no crop offset is added.
		/// The returned mat is not in the dispose list.
		/// </summary>
		FindResult FindField1(Rect numRect, Mat inputMat, bool isViewImages, int currentDebugField)
		{
			var rectForFind = OpenCvUtils.AddPaddingToRect(numRect, numFinder,
															-16, -16, 4, 4);
			var matForFind = OpenCvUtils.GetCropMat(inputMat, rectForFind);
			_matsForDispose.Add(matForFind);
			var resizedMat = OpenCvUtils.GetResizeMatByWidth(matForFind, 80);
			_matsForDispose.Add(resizedMat);
			var finderResult = num0HogFinder.FindOnlyOne(resizedMat);
			if (finderResult == null) {
				return new FindResult("num0Rect null");
			}
			DebugDetectorResults.Add(finderResult);
			var innerRect = OpenCvUtils.AddPaddingToRect(
					finderResult.Rect, num0HogFinder, -10, -10, -13, -13);
			innerRect = OpenCvUtils.ResizeRectByMat(innerRect, matForFind, resizedMat);
			var outMat = OpenCvUtils.GetCropMat(matForFind, innerRect);
			return new FindResult(outMat);
		}

		/// <summary>
		/// Same steps as FindField1 with different offsets, using width 160 and the num2 finder.
		/// </summary>
		FindResult FindField2(Rect numRect, Mat inputMat, bool isViewImages, int currentDebugField)
		{
			var rectForFind = OpenCvUtils.AddPaddingToRect(numRect, numFinder,
															36, -36, 12, 4);
			var matForFind = OpenCvUtils.GetCropMat(inputMat, rectForFind);
			_matsForDispose.Add(matForFind);
			var resizedMat = OpenCvUtils.GetResizeMatByWidth(matForFind, 160);
			_matsForDispose.Add(resizedMat);
			var finderResult = num2HogFinder.FindOnlyOne(resizedMat);
			if (finderResult == null) {
				return new FindResult("num2Rect null");
			}
			DebugDetectorResults.Add(finderResult);
			var innerRect = OpenCvUtils.AddPaddingToRect(
					finderResult.Rect, num2HogFinder, 35, -42, 8, -31);
			innerRect = OpenCvUtils.ResizeRectByMat(innerRect, matForFind, resizedMat);
			var outMat = OpenCvUtils.GetCropMat(matForFind, innerRect);
			return new FindResult(outMat);
		}

		/// <summary>
		/// The ros detection only gates the result. When a hit exists, the field is cut from
		/// inputMat at fixed offsets from nkaRect, not from the ros hit, so the hit's position does
		/// not affect the crop.
		/// </summary>
		FindResult FindField3(Rect nkaRect, Mat inputMat, bool isViewImages, int currentDebugField)
		{
			var rectForFind = OpenCvUtils.AddPaddingToRect(nkaRect, nkaHogFinder, 
															-68, 100, 8, 8);
			var matForFind = OpenCvUtils.GetCropMat(inputMat, rectForFind);
			_matsForDispose.Add(matForFind);
			var resizedMat = OpenCvUtils.GetResizeMatByWidth(matForFind, 130);
			_matsForDispose.Add(resizedMat);
			var bluredMat = OpenCvUtils.GetBlureMat(resizedMat, 5);
			_matsForDispose.Add(bluredMat);
			var finderResult = rosHogFinder.FindOnlyOne(bluredMat);
			if (finderResult == null) {
				return new FindResult("rosRez null");
			}
			DebugDetectorResults.Add(finderResult);
			var innerRect = OpenCvUtils.AddPaddingToRect(
					nkaRect, nkaHogFinder, -16, -16, 37, -46);
			var outMat = OpenCvUtils.GetCropMat(inputMat, innerRect);
			return new FindResult(outMat);
		}

		/// <summary>
		/// Counts micro-element hits in two areas, one offset from the nka rect and one from the
		/// number rect, each enlarged to width 500 with cubic interpolation. The result is the sum
		/// of both hit arrays, e.g. 2 and 1 give 3.
		/// </summary>
		int FindMicroEls2(Rect nkaRect, Rect num2000Rect, Mat inputMat)
		{
			var microElsRect = OpenCvUtils.AddPaddingToRect(nkaRect, nkaHogFinder, 
															120, -136, 50, -30);
			var microElsMat = OpenCvUtils.GetCropMat(inputMat, microElsRect);
			_matsForDispose.Add(microElsMat);
			var microElsMatBig = OpenCvUtils.GetResizeMatByWidth(microElsMat, 500, Imgproc.INTER_CUBIC);
			_matsForDispose.Add(microElsMatBig);
			var results1 = microEls2HogFinder.Find(microElsMatBig, false);
			foreach (var result in results1) {
				OpenCvUtils.DrawRectOnMat(result.Rect, microElsMatBig);
			}

			var microElsRect2 = OpenCvUtils.AddPaddingToRect(num2000Rect, numFinder,
															-24, -19, -40, 29);
			var microElsMat2 = OpenCvUtils.GetCropMat(inputMat, microElsRect2);
			_matsForDispose.Add(microElsMat2);
			var microElsMat2Big = OpenCvUtils.GetResizeMatByWidth(microElsMat2, 500, Imgproc.INTER_CUBIC);
			_matsForDispose.Add(microElsMat2Big);
			var results2 = microEls2HogFinder.Find(microElsMat2Big, false);
			foreach (var result in results2) {
				OpenCvUtils.DrawRectOnMat(result.Rect, microElsMat2Big);
			}

			return results1.Length + results2.Length;
		}

		/// <summary>
		/// Crops an area offset from the number rect, enlarges it to width 1250 and blurs it with
		/// kernel 5. It returns the number of micro-text hits, or 0 when Find returns null.
		/// </summary>
		int FindMicroText(Rect num2000Rect, Mat inputMat)
		{
			var microTeztRect = OpenCvUtils.AddPaddingToRect(num2000Rect, numFinder, 
															0, 0, 12, -35);
			var microTextMat = OpenCvUtils.GetCropMat(inputMat, microTeztRect);
			_matsForDispose.Add(microTextMat);
			var microTextBigMat = OpenCvUtils.GetResizeMatByWidth(microTextMat, 1250);
			_matsForDispose.Add(microTextBigMat);
			var microTextRectMat = OpenCvUtils.GetBlureMat(microTextBigMat, 5);
			_matsForDispose.Add(microTextRectMat);

			var results = microTextHogFinder.Find(microTextRectMat, false);
			if (results == null) {
				return 0;
			} else {
				return results.Length;
			}
		}

		/// <summary>
		/// bnkRect must be in inputSmallMat coordinates: padding is applied there, and
		/// ResizeRectByMat maps the result up to inputMat. The padded rect is clipped with
		/// GetCropRect before cropping. The hit is shifted by the clipped rect's top-left, so the
		/// offset matches the area actually searched.
		/// </summary>
		Rect FindNkaRect(Rect bnkRect, Mat inputMat, Mat inputSmallMat, bool isViewImages)
		{

			var bnkRectS = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, -15, -20, 8, -36);
			bnkRectS = OpenCvUtils.ResizeRectByMat(bnkRectS, inputMat, inputSmallMat);

			var bnkRectSClipped = OpenCvUtils.GetCropRect(inputMat, bnkRectS);
			var bnkMatSMat = OpenCvUtils.GetCropMat(inputMat, bnkRectSClipped);
			_matsForDispose.Add(bnkMatSMat);
			var bnkMatSMatB = OpenCvUtils.GetResizeMatByWidth(bnkMatSMat, 400);
			_matsForDispose.Add(bnkMatSMatB);

			var blurMat = OpenCvUtils.GetBlureMat(bnkMatSMatB, 5);
			_matsForDispose.Add(blurMat);
			var finderResult = nkaHogFinder.FindOnlyOne(blurMat);
			if (finderResult == null) {
				return null;
			}


			var nkaRect = OpenCvUtils.ResizeRectByMat(finderResult.Rect, bnkMatSMat, bnkMatSMatB);
			var nkaRectB = OpenCvUtils.TransportRectToPoint(nkaRect, bnkRectSClipped.tl());
			return nkaRectB;
		}


		/// <summary>
		/// Uses the same small-coordinate input convention as FindNkaRect but without clipping. The
		/// padded area is scaled to width 300 with no blur, and the hit is recorded in
		/// DebugDetectorResults.
		/// </summary>
		public Rect FindNum2000Rect(Rect bnkRect, Mat inputMat, Mat inputSmallMat, bool isViewImages)
		{
			var bnkRectS = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, 
														8, -24, -28, 5);
			bnkRectS = OpenCvUtils.ResizeRectByMat(bnkRectS, inputMat, inputSmallMat);

			var bnkMatSMat = OpenCvUtils.GetCropMat(inputMat, bnkRectS);
			_matsForDispose.Add(bnkMatSMat);
			var bnkMatSMatB = OpenCvUtils.GetResizeMatByWidth(bnkMatSMat, 300);
			_matsForDispose.Add(bnkMatSMatB);
			var finderResult = numFinder.FindOnlyOne(bnkMatSMatB);
			if (finderResult == null) {
				return null;
			}
			DebugDetectorResults.Add(finderResult);


			var numsRect1 = OpenCvUtils.ResizeRectByMat(finderResult.Rect, bnkMatSMat, bnkMatSMatB);
			var numsRect2 = OpenCvUtils.TransportRectToPoint(numsRect1, bnkRectS.tl());
			return numsRect2;
		}


		/// <summary>
		/// bnkRect, in full-image coordinates, is only stored in the result. finderResult.Rect, in
		/// small-copy coordinates, is what FindNum2000Rect, FindNkaRect and the black-white crop
		/// receive, because each of them handles the scaling itself.
		/// </summary>
		public FindResult FindFieldsForFile(Mat inputMat, bool isViewImages, int currentDebugField)
		{
			DisposeMats();
			DebugDetectorResults.Clear();

			FindResult findResult = new FindResult();

			// The small copy is added to the dispose list only right before each DisposeMats, so
			// every exit path releases it after its last use.
			var bnkMatSmall = OpenCvUtils.GetResizeMatByWidth(inputMat, 150);
			var finderResult = bnkHogFinder.FindOnlyOne(bnkMatSmall);
			if (finderResult == null) {
				_matsForDispose.Add(bnkMatSmall);
				DisposeMats();
				return new FindResult("bnk finder null");
			}
			DebugDetectorResults.Add(finderResult);
			var bnkRect = OpenCvUtils.ResizeRectByMat(finderResult.Rect, inputMat, bnkMatSmall);


			var numsRect = FindNum2000Rect(finderResult.Rect, inputMat, bnkMatSmall, isViewImages);
			if (numsRect == null) {
				_matsForDispose.Add(bnkMatSmall);
				DisposeMats();
				return new FindResult("num finder null");
			}
			var nkaRect = FindNkaRect(finderResult.Rect, inputMat, bnkMatSmall, isViewImages);
			if (nkaRect == null) {
				_matsForDispose.Add(bnkMatSmall);
				DisposeMats();
				return new FindResult("nkaRect null");
			}
			// The black-white coefficient is taken from the note cut out of the small copy, not
			// from the full image.
			var bnkMat = OpenCvUtils.GetCropMat(bnkMatSmall, finderResult.Rect);
			var blackWhiteCf = OpenCvUtils.GetBlackWhiteCf(bnkMat);

			// A failed field does not stop the run: its error FindResult keeps its slot in the
			// list.
			var findResult1 = FindField1(numsRect, inputMat, isViewImages, currentDebugField);
			var findResult2 = FindField2(numsRect, inputMat, isViewImages, currentDebugField);
			var findResult3 = FindField3(nkaRect, inputMat, isViewImages, currentDebugField);
			var microElsCoung = FindMicroEls2(nkaRect, numsRect, inputMat);
			var findResults = new List<FindResult>() {
				findResult1,
				findResult2,
				findResult3
			};
			findResult = new FindResult(findResults);
			findResult.OnlyAtomCalc = false;
			findResult.BlackWhiteCf = blackWhiteCf;
			findResult.DebugDetectorResults = DebugDetectorResults;
			findResult.BnkRect = bnkRect;
			findResult.MicroelementsCount = microElsCoung;
			findResult.MicroelementsAvailableCount = 3;
			// Added last because bnkMat is a crop of bnkMatSmall; both are released by the
			// DisposeMats below.
			_matsForDispose.Add(bnkMat);
			_matsForDispose.Add(bnkMatSmall);

			DisposeMats();
			return findResult;
		}

	}
}
