/*
 * Turns raw values from database readers into simple C# values, with a default when the value does
 * not fit the wanted type.
 */
using System;

namespace Assets.Scripts.Db
{
    public static class DbConverter
    {
        public static Int64? GetNullLong(object value)
        {
            // Only a boxed Int64 counts; an Int32 or DBNull gives null.
            if (value is Int64)
            {
                return (Int64)value;
            }
            return null;
        }

        public static String GetNullString(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // DBNull.Value also ends up as an empty string, since its ToString returns one.
            return value.ToString();
        }

        public static float? GetNullFloat(object value)
        {
            string s = value.ToString();
            float result;
            if (float.TryParse(s, out result))
            {
                return result;
            }
            return null;
        }

        public static bool GetBool(object value)
        {
            if (value == null)
            {
                return false;
            }

            var s = value.ToString();
            // Only the text "1" is true, so 1 and "1" give true while "true" gives false.
            return s == "1";
        }
    }
}
