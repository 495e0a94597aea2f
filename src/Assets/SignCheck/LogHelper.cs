/*
 * Holds log file names stamped with day, month and year, in that order, read once when the class
 * is initialized.
 */
using PedestrianDetection;
using System;

namespace Assets.SignCheck
{
  public static class LogHelper
  {
    public static string LogFileName = string.Format("bnklog[{0}-{1}-{2}].txt", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
    public static string LogFileNameExcel = string.Format("bnklogExcel[{0}-{1}-{2}].txt", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year);
    public static void WriteResultToLogFile(FindResult result, bool? isTrue, DateTime detectDateTime)
    {
    }
  }
}
