using System.Globalization;

namespace Assets.Utils
{
    public static class StringUtils
    {
        /// <summary>
        /// Reads a number written with either a point or a comma as the decimal separator, whatever
        /// the device's culture.
        /// </summary>
        public static double ConvertStringToDouble(string value)
        {
            return double.Parse(value.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
        }
    }
}
