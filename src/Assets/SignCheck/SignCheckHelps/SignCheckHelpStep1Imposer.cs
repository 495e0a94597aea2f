/*
 * Places the step-1 highlight square and its UI block for the selected banknote, using per-nominal
 * vertical insets and a horizontal position, and reports whether a layout was applied. Only 5000
 * and 1000 notes of the 2010 modification and 2000 notes of the 2017 modification match. Anything
 * else, including null, returns false and leaves both transforms untouched.
 */
using Assets.Scripts;
using UnityEngine;

namespace Assets.SignCheck.SignCheckHelps
{
	public static class SignCheckHelpStep1Imposer
	{
		public static bool SetStep1RectTransformByBnk(GameObject squareBg, GameObject ui, Banknote banknote)
		{
			RectTransform squareRT = squareBg.GetComponent<RectTransform>();
			RectTransform uiRT = ui.GetComponent<RectTransform>();

			if (banknote == null)
			{
				return false;
			}

			switch (banknote.Nominal)
			{
				case Nominal.Bnk5000:
					{
						if (banknote.Modification != Modification.Year2010)
						{
							return false;
						}

						int top = 130;
						int bottom = -15;
						int x = -280;
						SetStep1RectTransform(squareRT, uiRT, top, bottom, x);

						return true;
					}
				case Nominal.Bnk2000:
					{
						if (banknote.Modification != Modification.Year2017)
						{
							return false;
						}

						int top = 180;
						int bottom = -15;
						int x = -200;
						SetStep1RectTransform(squareRT, uiRT, top, bottom, x);

						return true;
					}
				case Nominal.Bnk1000:
					{
						if (banknote.Modification != Modification.Year2010)
						{
							return false;
						}

						int top = 130;
						int bottom = -15;
						int x = -445;
						SetStep1RectTransform(squareRT, uiRT, top, bottom, x);
						return true;
					}
			}

			return false;
		}

		/// <summary>
		/// Sets the vertical edges relative to the anchors. offsetMin.y = bottom puts the bottom
		/// edge that far from the lower anchor, and offsetMax.y = -top puts the top edge top units
		/// below the upper anchor. For 5000 the bottom edge sits 15 units below its anchor and the
		/// top edge 130 units below its anchor. Horizontally, the square moves to posX while the UI
		/// is recentred at x 0.
		/// </summary>
		private static void SetStep1RectTransform(RectTransform squareBg, RectTransform ui, int top, int bottom, int posX)
		{
			squareBg.offsetMin = new Vector2(squareBg.offsetMin.x, bottom);
			squareBg.offsetMax = new Vector2(squareBg.offsetMax.x, -top);
			squareBg.anchoredPosition = new Vector2(posX, squareBg.anchoredPosition.y);

			ui.offsetMin = new Vector2(ui.offsetMin.x, bottom);
			ui.offsetMax = new Vector2(ui.offsetMax.x, -top);
			ui.anchoredPosition = new Vector2(0, ui.anchoredPosition.y);
		}
	}
}
