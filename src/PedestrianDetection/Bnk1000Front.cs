/*
 * Locates a front-side 1000 note in an image through a chain of HOG detectors, then cuts out three
 * field mats and also returns a micro-number count and a black-white coefficient.
 * FindFieldsForFile drives the chain. The whole-note rect is found on a copy scaled to width 200.
 * Each later detector searches a padded crop around an earlier hit: note to window, then the
 * bottom and right windows; note to chapel, then the bottom chapel. Each hit is mapped back to
 * full-image coordinates. Intermediate mats collect in the inherited _matsForDispose list and
 * every hit in DebugDetectorResults; both are reset at the start of a run, so runs on one instance
 * have to be sequential.
 */
using Assets.SignCheck;
using OpenCVForUnity;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Rect = OpenCVForUnity.Rect;

namespace PedestrianDetection
{
	/// <summary>
	/// Bnk1000Front.
	/// </summary>
	public class Bnk1000Front : BnkAnalyser, IBnkAnalyser
	{
		/// <summary>
		/// Each finder pairs a cascade file with the window size it was built for; most are also
		/// passed to AddPaddingToRect as the reference for offsets around a rect they produced.
		/// </summary>
		public HogFinder bnkHogFinder;
		HogFinder windowHogFinder;
		HogFinder bottomWindowHogFinder;
		HogFinder rightWindowHogFinder;
		HogFinder chapelHogFinder;
		HogFinder bottomChapelHogFinder;
		HogFinder microNumsHogFinder;


		/// <summary>
		/// Initializes a new instance of the <see cref="Bnk1000Front"/> class.
		/// </summary>
		public Bnk1000Front()
		{
			bnkHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/1000Front/hog_1000_front_fullbnk_64_52_500.vect",
				Width = 64,
				Height = 52,
				Name = "bnkHogFinder"
			};
			windowHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/1000Front/hog_1000_front_window_68_52_500_bl.vect",
				Width = 68,
				Height = 52,
				Name = "windowHogFinder"
			};
			bottomWindowHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/1000Front/hog_1000_front_bottomwindow_60_64_500.vect",
				Width = 60,
				Height = 64,
				Name = "bottomWindowHogFinder"
			};
			rightWindowHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/1000Front/hog_1000_front_rightwindow_60_60_500.vect",
				Width = 60,
				Height = 60,
				Name = "rightWindowHogFinder"
			};
			chapelHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/1000Front/hog_1000_front_chapel_40_52_500_bl.vect",
				Width = 40,
				Height = 52,
				Name = "chapelHogFinder"
			};
			bottomChapelHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/1000Front/hog_1000_front_bottomchappel_60_60_500_bl.vect",
				Width = 60,
				Height = 60,
				Name = "bottomChapelHogFinder"
			};
			// Only this finder sets Level here; the others keep HogFinder's default.
			microNumsHogFinder = new HogFinder() {
				CascadePath = "SignCheck/Cascades/1000Front/hog_1000_front_micronums_64_28_800_1.vect",
				Width = 64,
				Height = 28,
				Level = 0.5f,
				Name = "microNumsHogFinder"
			};
		}

		/// <summary>
		/// Detects the whole note on a copy scaled to width 200 and maps the hit back to inputMat's
		/// scale. It returns null when nothing is found so the caller can stop the chain. The
		/// result is in full-image coordinates, which every later Find method expects as its
		/// anchor.
		/// </summary>
		Rect FindBnkRect(Mat inputMat, Mat matForPaint)
		{
			var inputMatSmall = OpenCvUtils.GetResizeMatByWidth(inputMat, 200);
			// The small copy lives only until the next DisposeMats.
			_matsForDispose.Add(inputMatSmall);
			var bnkFinderResult = bnkHogFinder.FindOnlyOne(inputMatSmall);
			if (bnkFinderResult == null) {
				return null;
			}
			DebugDetectorResults.Add(bnkFinderResult);
			var bnkRect = OpenCvUtils.ResizeRectByMat(bnkFinderResult.Rect, inputMat, inputMatSmall);
			OpenCvUtils.DrawRectOnMat(bnkRect, matForPaint);
			return bnkRect;
		}

		/// <summary>
		/// Searches for the window in a padded area around the note rect. The area is cropped,
		/// scaled to width 200 and blurred with kernel 5, and then one hit is detected. The hit is
		/// mapped back to crop scale and shifted by the crop's top-left so it lands in full-image
		/// coordinates.
		/// </summary>
		Rect FindWindow(Mat inputMat, Mat matForPaint, Rect bnkRect)
		{
			var rectForFind = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, 7, -26, -26, 11);
			OpenCvUtils.DrawRectOnMat(rectForFind, matForPaint);
			var matForFind = OpenCvUtils.GetCropMat(inputMat, rectForFind);
			_matsForDispose.Add(matForFind);
			var resizedMat = OpenCvUtils.GetResizeMatByWidth(matForFind, 200);
			_matsForDispose.Add(resizedMat);
			var bluredMat = OpenCvUtils.GetBlureMat(resizedMat, 5);
			_matsForDispose.Add(bluredMat);
			var windowFinderResult = windowHogFinder.FindOnlyOne(bluredMat);
			if (windowFinderResult == null) {
				return null;
			}
			DebugDetectorResults.Add(windowFinderResult);
			// Two-step mapping: ResizeRectByMat undoes the scaling to width 200, and
			// TransportRectToPoint adds the crop offset; without the second step the rect would
			// stay relative to the crop.
			var innerRect = OpenCvUtils.ResizeRectByMat(windowFinderResult.Rect, matForFind, resizedMat);
			var outRect = OpenCvUtils.TransportRectToPoint(innerRect, rectForFind.tl());
			OpenCvUtils.DrawRectOnMat(outRect, matForPaint);
			return outRect;
		}

		/// <summary>
		/// Same crop, scale, blur and detect pattern as FindWindow, anchored on the window rect,
		/// using width 250 and a stronger blur kernel of 11.
		/// </summary>
		Rect FindBottomWindowRect(Mat inputMat, Mat matForPaint, Rect windowRect)
		{
			var rectForFind = OpenCvUtils.AddPaddingToRect(windowRect, windowHogFinder, -20, -20, -35, 10);
			OpenCvUtils.DrawRectOnMat(rectForFind, matForPaint);
			var matForFind = OpenCvUtils.GetCropMat(inputMat, rectForFind);
			_matsForDispose.Add(matForFind);
			var resizedMat = OpenCvUtils.GetResizeMatByWidth(matForFind, 250);
			_matsForDispose.Add(resizedMat);
			var bluredMat = OpenCvUtils.GetBlureMat(resizedMat, 11);
			_matsForDispose.Add(bluredMat);
			var windowFinderResult = bottomWindowHogFinder.FindOnlyOne(bluredMat);
			if (windowFinderResult == null) {
				return null;
			}
			DebugDetectorResults.Add(windowFinderResult);
			var innerRect = OpenCvUtils.ResizeRectByMat(windowFinderResult.Rect, matForFind, resizedMat);
			var outRect = OpenCvUtils.TransportRectToPoint(innerRect, rectForFind.tl());
			OpenCvUtils.DrawRectOnMat(outRect, matForPaint);
			return outRect;
		}


		/// <summary>
		/// Crops field 1 at fixed offsets from the bottom-window rect. The mat is not added to
		/// _matsForDispose, so it outlives DisposeMats and reaches the caller inside FindResult;
		/// adding it would release a mat the caller still holds.
		/// </summary>
		Mat GetField1Mat(Mat inputMat, Mat matForPaint, Rect bottomWindowRect)
		{
			var fieldRect = OpenCvUtils.AddPaddingToRect(bottomWindowRect, bottomWindowHogFinder, -10, -10, -23, -26);
			var fieldMat = OpenCvUtils.GetCropMat(inputMat, fieldRect);
			OpenCvUtils.DrawRectOnMat(fieldRect, matForPaint, Color.blue);
			return fieldMat;
		}


		/// <summary>
		/// Same pattern as FindWindow, anchored on the window rect, using width 150 and blur kernel
		/// 5.
		/// </summary>
		Rect FindRightWindowRect(Mat inputMat, Mat matForPaint, Rect windowRect)
		{
			var rectForFind = OpenCvUtils.AddPaddingToRect(windowRect, windowHogFinder, -43, 17, -9, -9);
			OpenCvUtils.DrawRectOnMat(rectForFind, matForPaint);
			var matForFind = OpenCvUtils.GetCropMat(inputMat, rectForFind);
			_matsForDispose.Add(matForFind);
			var resizedMat = OpenCvUtils.GetResizeMatByWidth(matForFind, 150);
			_matsForDispose.Add(resizedMat);
			var bluredMat = OpenCvUtils.GetBlureMat(resizedMat, 5);
			_matsForDispose.Add(bluredMat);
			var windowFinderResult = rightWindowHogFinder.FindOnlyOne(bluredMat);
			if (windowFinderResult == null) {
				return null;
			}
			DebugDetectorResults.Add(windowFinderResult);
			var innerRect = OpenCvUtils.ResizeRectByMat(windowFinderResult.Rect, matForFind, resizedMat);
			var outRect = OpenCvUtils.TransportRectToPoint(innerRect, rectForFind.tl());
			OpenCvUtils.DrawRectOnMat(outRect, matForPaint);
			return outRect;
		}

		/// <summary>
		/// Crops field 2 from the right-window rect; like field 1, it stays out of the dispose
		/// list.
		/// </summary>
		Mat GetField2Mat(Mat inputMat, Mat matForPaint, Rect rightWindowRect)
		{
			var fieldRect = OpenCvUtils.AddPaddingToRect(rightWindowRect, rightWindowHogFinder, -45, 14, -21, -10);
			OpenCvUtils.DrawRectOnMat(fieldRect, matForPaint, Color.blue);
			var fieldMat = OpenCvUtils.GetCropMat(inputMat, fieldRect);
			return fieldMat;
		}

		/// <summary>
		/// Same pattern, anchored on the note rect, using width 100 and blur kernel 5.
		/// </summary>
		Rect FindChapelRect(Mat inputMat, Mat matForPaint, Rect bnkRect)
		{
			var rectForFind = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, -28, -11, -12, -12);
			OpenCvUtils.DrawRectOnMat(rectForFind, matForPaint);
			var matForFind = OpenCvUtils.GetCropMat(inputMat, rectForFind);
			_matsForDispose.Add(matForFind);
			var resizedMat = OpenCvUtils.GetResizeMatByWidth(matForFind, 100);
			_matsForDispose.Add(resizedMat);
			var bluredMat = OpenCvUtils.GetBlureMat(resizedMat, 5);
			_matsForDispose.Add(bluredMat);
			var finderResult = chapelHogFinder.FindOnlyOne(bluredMat);
			if (finderResult == null) {
				return null;
			}
			DebugDetectorResults.Add(finderResult);
			var innerRect = OpenCvUtils.ResizeRectByMat(finderResult.Rect, matForFind, bluredMat);
			var outRect = OpenCvUtils.TransportRectToPoint(innerRect, rectForFind.tl());
			OpenCvUtils.DrawRectOnMat(outRect, matForPaint);
			return outRect;
		}

		/// <summary>
		/// Same pattern, anchored on the chapel rect, using width 150 and blur kernel 11.
		/// </summary>
		Rect FindBottomChapelRect(Mat inputMat, Mat matForPaint, Rect chapelRect)
		{
			var rectForFind = OpenCvUtils.AddPaddingToRect(chapelRect, windowHogFinder, -7, -7, -37, 10);
			OpenCvUtils.DrawRectOnMat(rectForFind, matForPaint);
			var matForFind = OpenCvUtils.GetCropMat(inputMat, rectForFind);
			_matsForDispose.Add(matForFind);
			var resizedMat = OpenCvUtils.GetResizeMatByWidth(matForFind, 150);
			_matsForDispose.Add(resizedMat);
			var bluredMat = OpenCvUtils.GetBlureMat(resizedMat, 11);
			_matsForDispose.Add(bluredMat);
			var windowFinderResult = bottomChapelHogFinder.FindOnlyOne(bluredMat);
			if (windowFinderResult == null) {
				return null;
			}
			DebugDetectorResults.Add(windowFinderResult);
			var innerRect = OpenCvUtils.ResizeRectByMat(windowFinderResult.Rect, matForFind, bluredMat);
			var outRect = OpenCvUtils.TransportRectToPoint(innerRect, rectForFind.tl());
			OpenCvUtils.DrawRectOnMat(outRect, matForPaint);
			return outRect;
		}

		/// <summary>
		/// The offsets here are fractional, so AddPaddingToRect accepts non-integer values; the
		/// cropped mat stays out of the dispose list like the other fields.
		/// </summary>
		Mat GetField3Mat(Mat inputMat, Mat matForPaint, Rect bottomChapelRect)
		{
			var fieldRect = OpenCvUtils.AddPaddingToRect(bottomChapelRect, bottomChapelHogFinder, -25.8, -23.2, 18.2, -27.6);
			var fieldMat = OpenCvUtils.GetCropMat(inputMat, fieldRect);
			OpenCvUtils.DrawRectOnMat(fieldRect, matForPaint, Color.blue);
			return fieldMat;
		}

		/// <summary>
		/// Counts micro-number hits in two areas beside the right-window rect; the areas share
		/// their first two offsets and differ in the last two. Hits are drawn on each crop in crop
		/// coordinates, then shifted by that crop's top-left and drawn on matForPaint. The count is
		/// the sum of both lists, e.g. 2 hits plus 1 hit gives 3. It is never null even though the
		/// return type is nullable.
		/// </summary>
		int? FindMicroNumbers(Mat inputMat, Mat matForPaint, Rect rightWindowRect)
		{
			var rectForFind1 = OpenCvUtils.AddPaddingToRect(rightWindowRect, rightWindowHogFinder, -38, 51, -6, -42);
			var rectForFind2 = OpenCvUtils.AddPaddingToRect(rightWindowRect, rightWindowHogFinder, -38, 51, -49, 3);

			OpenCvUtils.DrawRectOnMat(rectForFind1, matForPaint, Color.yellow);
			OpenCvUtils.DrawRectOnMat(rectForFind2, matForPaint, Color.yellow);
			var matForFind1 = OpenCvUtils.GetCropMat(inputMat, rectForFind1);
			_matsForDispose.Add(matForFind1);
			var matForFind2 = OpenCvUtils.GetCropMat(inputMat, rectForFind2);
			_matsForDispose.Add(matForFind2);
			var findResults1 = FindMicroNumbersInMat(matForFind1);
			var findResults2 = FindMicroNumbersInMat(matForFind2);
			foreach (var finderResult in findResults1) {
				OpenCvUtils.DrawRectOnMat(finderResult.Rect, matForFind1);
			}
			foreach (var finderResult in findResults2) {
				OpenCvUtils.DrawRectOnMat(finderResult.Rect, matForFind2);
			}

			// Shifting by each area's own top-left puts hits from both crops into one full-image
			// coordinate space.
			var outRects = findResults1.Select(x => OpenCvUtils.TransportRectToPoint(x.Rect, rectForFind1.tl())).ToList();
			outRects.AddRange(findResults2.Select(x => OpenCvUtils.TransportRectToPoint(x.Rect, rectForFind2.tl())).ToList());

			foreach (var rect in outRects) {
				OpenCvUtils.DrawRectOnMat(rect, matForPaint);
			}

			return outRects.Count;
		}

		/// <summary>
		/// Enlarges the crop to width 1000 with cubic interpolation and runs the multi-hit Find. It
		/// keeps hits whose width is between 60 and 90 inclusive, then maps them back to the crop's
		/// scale with their scores kept.
		/// </summary>
		List<HogDetectorResultItem> FindMicroNumbersInMat(Mat matForFind)
		{
			var resizedMat = OpenCvUtils.GetResizeMatByWidth(matForFind, 1000, Imgproc.INTER_CUBIC);
			_matsForDispose.Add(resizedMat);
			var findResults = microNumsHogFinder.Find(resizedMat, false);
			// The bounds are in pixels of the 1000-wide mat, before mapping back: widths 59, 75
			// and 91 keep only 75. Changing the enlargement width without adjusting the bounds
			// would change which hits pass.
			var minNumRectWidth = 60;
			var maxNumRectWidth = 90;

			// find only char with size between minNumRectWidth and maxNumRectWidth
			var filteredFindResults = findResults.Where(item => {
				return item.Rect.width >= minNumRectWidth && item.Rect.width <= maxNumRectWidth;
			}).ToList();

			var outResults = filteredFindResults.Select(item => {
				var outRect = OpenCvUtils.ResizeRectByMat(item.Rect, matForFind, resizedMat);
				return new HogDetectorResultItem(outRect, item.Score);
			}).ToList();

			return outResults;
		}

		public FindResult FindFieldsForFile(Mat inputMat, bool isViewImages, int currentDebugField)
		{
			// Uses a fresh profiler when the caller does not supply one.
			return FindFieldsForFile(inputMat, isViewImages, currentDebugField, new BnkRunTimeProfiler());
		}
		/// <summary>
		/// Runs the stages in dependency order, since each needs a rect from an earlier one. A null
		/// at any stage releases the mats gathered so far and returns an error FindResult naming
		/// that rect, with the annotated outMat attached. The profiler ticks after each stage.
		/// </summary>
		public FindResult FindFieldsForFile(Mat inputMat, bool isViewImages, int currentDebugField, BnkRunTimeProfiler profiler)
		{
			// Both the dispose list and the hit list are instance state, so leftovers from the
			// previous call are released and cleared first.
			DisposeMats();
			DebugDetectorResults.Clear();

			profiler.TickTime("fields start");


			// init rects
			FindResult findResult = new FindResult();
			// Debug rectangles are drawn on this clone, which is returned as DebugMat and
			// therefore stays out of the dispose list.
			var outMat = inputMat.clone();
			findResult.DebugMat = outMat;
			try {

				var bnkRect = FindBnkRect(inputMat, outMat);
				if (bnkRect == null) {
					DisposeMats();
					return new FindResult("bnkRect null") { DebugMat = outMat };
				}
				profiler.TickTime("fields find bnk");

				// Needs only the note rect, so it runs before any window search.
				var blackWhiteCf = GetBlackWhiteCf(inputMat, bnkRect);
				profiler.TickTime("fields find b&w");

				var windowRect = FindWindow(inputMat, outMat, bnkRect);
				if (windowRect == null) {
					DisposeMats();
					return new FindResult("windowRect null") { DebugMat = outMat };
				}
				profiler.TickTime("fields find window");

				var bottomWindowRect = FindBottomWindowRect(inputMat, outMat, windowRect);
				if (bottomWindowRect == null) {
					DisposeMats();
					return new FindResult("bottomWindowRect null") { DebugMat = outMat };
				}
				profiler.TickTime("fields find bot window");

				// Depends only on windowRect, like the bottom-window search, not on the bottom
				// window itself.
				var rightWindowRect = FindRightWindowRect(inputMat, outMat, windowRect);
				if (rightWindowRect == null) {
					DisposeMats();
					return new FindResult("rightWindowRectSmall null") { DebugMat = outMat };
				}
				profiler.TickTime("fields find right window");

				var chapelRect = FindChapelRect(inputMat, outMat, bnkRect);
				if (chapelRect == null) {
					DisposeMats();
					return new FindResult("chapelRect null") { DebugMat = outMat };
				}
				profiler.TickTime("fields find chapel");

				var bottomChapelRect = FindBottomChapelRect(inputMat, outMat, chapelRect);
				if (bottomChapelRect == null) {
					DisposeMats();
					return new FindResult("bottomChapelRectSmall null") { DebugMat = outMat };
				}
				profiler.TickTime("fields find bottom chapel");

				// No null check: no micro-number hits simply gives a count of 0.
				var microNumsCount = FindMicroNumbers(inputMat, outMat, rightWindowRect);
				profiler.TickTime("fields find micro nums");

				var field1Mat = GetField1Mat(inputMat, outMat, bottomWindowRect);
				var field2Mat = GetField2Mat(inputMat, outMat, rightWindowRect);
				var field3Mat = GetField3Mat(inputMat, outMat, bottomChapelRect);
				profiler.TickTime("fields crop mats");

				var findResults = new List<Mat>() {
					field1Mat,
					field2Mat,
					field3Mat
				};

				// A new FindResult replaces the initial one here, so the finally block is what
				// attaches DebugMat to the object actually returned.
				findResult = new FindResult(findResults);
				profiler.TickTime("fields take find result");
				findResult.OnlyAtomCalc = false;
				findResult.BnkRect = bnkRect;
				findResult.DebugDetectorResults = DebugDetectorResults;
				findResult.MicroelementsCount = microNumsCount;
				findResult.MicroelementsAvailableCount = 3;
				findResult.BlackWhiteCf = blackWhiteCf;
				findResult.BlackWhiteMinValue = 5;
			} finally {
				findResult.DebugMat = outMat;
			}

			// Releases all intermediates; outMat and the three field mats survive because they
			// were never added to the list.
			DisposeMats();
			return findResult;
		}

		/// <summary>
		/// Crops an area at fixed offsets from the note rect, scales it to width 100 and passes it
		/// to OpenCvUtils.GetBlackWhiteCf; both mats are released by the next DisposeMats.
		/// </summary>
		double GetBlackWhiteCf(Mat inputMat, Rect bnkRect)
		{
			var blackWhiteRect = OpenCvUtils.AddPaddingToRect(bnkRect, bnkHogFinder, -43, 8, 0, 0);
			var blackWhiteMat = OpenCvUtils.GetCropMat(inputMat, blackWhiteRect);
			_matsForDispose.Add(blackWhiteMat);
			var blackWhiteMatSmall = OpenCvUtils.GetResizeMatByWidth(blackWhiteMat, 100);
			_matsForDispose.Add(blackWhiteMatSmall);
			var blackWhiteCf = OpenCvUtils.GetBlackWhiteCf(blackWhiteMatSmall);
			return blackWhiteCf;
		}

	}
}
