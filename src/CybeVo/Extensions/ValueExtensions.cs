using System;

namespace CybeVo
{
    public static class ComparableExtensions
    {
        /// <summary>
        /// The value kept within min..max: 140 clamped to 0..100 gives 100.
        /// </summary>
        public static T Clamp<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                return min;
            if (value.CompareTo(max) > 0)
                return max;
            return value;
        }
    }

    public static class FloatExtensions
    {
        /// <summary>
        /// Rounds to the given decimal places, halves away from zero: 0.456 to 2 places is 0.46.
        /// </summary>
        public static float RoundDecimal(float value, int decimalPlaces)
        {
            return (float)Math.Round(value, decimalPlaces, MidpointRounding.AwayFromZero);
        }
    }

    public static class DateTimeExtensions
    {
        /// <summary>
        /// Whole seconds since DateConstants.EpochDate; the inverse of
        /// EpochDate.AddSeconds(timestamp).ToLocalTime().
        /// </summary>
        public static int ToUnixTimestamp(this DateTime date)
        {
            return (int)Math.Floor((date.ToUniversalTime() - DateConstants.EpochDate).TotalSeconds);
        }
    }
}
