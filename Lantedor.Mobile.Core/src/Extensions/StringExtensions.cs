namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Helpers over strings.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Returns <paramref name="replacement"/> when <paramref name="text"/> is null, empty or only
        /// white space, otherwise the text.
        /// </summary>
        public static string ReplaceIfNullOrWhiteSpace(this string text, string replacement) =>
            string.IsNullOrWhiteSpace(text) ? replacement : text;
    }
}
