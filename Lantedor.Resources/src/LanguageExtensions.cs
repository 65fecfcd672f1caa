/*
 * Reads the Description attribute on a Language enum value through reflection, giving an empty
 * string when there is none.
 */
using System.ComponentModel;
using System.Reflection;

namespace Lantedor.Resources
{
    public static class LanguageExtensions
    {
        /// <summary>
        /// Returns the <see cref="DescriptionAttribute"/> string of the given <see cref="Language"/>.
        /// </summary>
        public static string ToDescriptionString(this Language language)
        {
            DescriptionAttribute[] attributes = (DescriptionAttribute[])language.GetType().GetField(language.ToString())?.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // An undefined value has no named field, so attributes is null and the empty string is
            // returned.
            return attributes != null && attributes.Length > 0 ? attributes[0].Description : string.Empty;
        }
    }
}
