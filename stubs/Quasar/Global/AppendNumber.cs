// Stand-in for the engine's number formatting into a StringBuilder (Quasar.Global).
using System;
using System.Globalization;
using System.Text;

namespace Quasar.Global
{
    [Flags]
    public enum AppendNumberOptions { None = 0, CommaSeparated = 1, IntegerNumber = 2 }

    public static class AppendNumberExtensions
    {
        public static StringBuilder AppendNumber(this StringBuilder sb, long value)
        {
            return sb.AppendNumber(value, AppendNumberOptions.None);
        }

        /// <summary>CommaSeparated groups thousands: 12345 gives "12,345".</summary>
        public static StringBuilder AppendNumber(this StringBuilder sb, long value, AppendNumberOptions options)
        {
            string format = (options & AppendNumberOptions.CommaSeparated) != 0 ? "#,0" : "0";
            return sb.Append(value.ToString(format, CultureInfo.InvariantCulture));
        }

        public static StringBuilder AppendNumber(this StringBuilder sb, float value, int decimals)
        {
            return sb.AppendNumber(value, decimals, AppendNumberOptions.None);
        }

        /// <summary>Shows the given number of decimals; IntegerNumber drops the fraction (12.7 gives "12").</summary>
        public static StringBuilder AppendNumber(this StringBuilder sb, float value, int decimals, AppendNumberOptions options)
        {
            if ((options & AppendNumberOptions.IntegerNumber) != 0) return sb.AppendNumber((long)value, options);
            string format = ((options & AppendNumberOptions.CommaSeparated) != 0 ? "N" : "F") + decimals;
            return sb.Append(value.ToString(format, CultureInfo.InvariantCulture));
        }
    }
}
