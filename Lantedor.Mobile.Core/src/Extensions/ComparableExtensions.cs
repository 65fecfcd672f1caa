namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Bounds of comparable values.
    /// </summary>
    public static class ComparableExtensions
    {
        /// <summary>
        /// Gives <paramref name="value"/> kept within [<paramref name="min"/>, <paramref name="max"/>]:
        /// 40 clamped to [48, 70] gives 48, 80 gives 70, 60 stays 60.
        /// </summary>
        public static T Clamp<T>(this T value, T min, T max) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
            {
                return min;
            }

            return value.CompareTo(max) > 0 ? max : value;
        }
    }
}
