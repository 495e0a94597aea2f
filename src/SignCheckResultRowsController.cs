/*
 * Colours five result rows from a FindResult: green for a passed check, red for a failed one and
 * yellow for a check that was not run. Each check is reduced to 1 or 0, and only the microelement
 * row and the spark row can be marked as skipped.
 */
using PedestrianDetection;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignCheckResultRowsController : MonoBehaviour {

    public RawImage AtomRow;
    public RawImage BWRow;
    public RawImage PatternRow;
    public RawImage MacroRow;
    public RawImage SPARKRow;

    /// <summary>
    /// Builds a new list on every read, in the order Atom, BW, Pattern, Macro, SPARK.
    /// </summary>
    public List<RawImage> AllRows
    {
        get
        {
            var res = new List<RawImage>();

            res.Add(AtomRow);
            res.Add(BWRow);
            res.Add(PatternRow);
            res.Add(MacroRow);
            res.Add(SPARKRow);

            return res;
        }
    }

    public void UpdateSignCheckResultRows(FindResult findResult)
    {
        int bwResult = !findResult.IsBlackWhiteImage ? 1 : 0;
        // Both ratios pass only when strictly between 0.75 and 1.25. A value of 1.1 is green,
        // while exactly 0.75, exactly 1.25 or no value is red.
        int atomMatrixResult = findResult.WaveAtomResult.HasValue && findResult.WaveAtomResult > 0.75 && findResult.WaveAtomResult < 1.25 ? 1 : 0;
        int patternMatrixResult = findResult.PatternResult.HasValue && findResult.PatternResult > 0.75 && findResult.PatternResult < 1.25 ? 1 : 0;
        // Null when either count is missing, which turns the row yellow. Otherwise 12 found of 10
        // available passes and 9 of 10 fails.
        int? macroelements = findResult.MicroelementsCount.HasValue && findResult.MicroelementsAvailableCount.HasValue 
            ? (findResult.MicroelementsCount.Value >= findResult.MicroelementsAvailableCount.Value ? 1 : 0) 
            : (int?)null;
        
        int sparkResult = findResult.SparkResult ? 1 : 0;
        
        this.UpdateRowColor(AtomRow, atomMatrixResult);
        this.UpdateRowColor(BWRow, bwResult);
        this.UpdateRowColor(PatternRow, patternMatrixResult);
        this.UpdateRowColor(MacroRow, macroelements ?? 0, macroelements.HasValue);
        // The spark row stays yellow when spark was not calculated, whatever SparkResult holds.
        this.UpdateRowColor(SPARKRow, sparkResult, findResult.IsSparkCalculate);
    }

    private void UpdateRowColor(RawImage row, int result, bool isUse = true)
    {
        if (!isUse) //  Цельная проверка пропущена, жёлтый
        {
            row.color = Color.yellow; 
        }
        else if (result == 1) //  Цельная проверка пройдена, зелёный
        {
            row.color = Color.green; 
        }
        else //  Цельная проверка не пройдена, красный
        {
            row.color = Color.red;
        }
    }
}
