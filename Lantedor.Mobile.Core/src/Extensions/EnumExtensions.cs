using System.Reflection;
using Lantedor.Mobile.Core.Attributes;
using Lantedor.Resources;

namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Texts of enum values.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Gives the text of <paramref name="value"/>: that of its <see cref="TextAttribute"/> (the
        /// resource string in the current language when the attribute holds a resource key), or
        /// else the value's name.
        /// </summary>
        public static string ToText(this Enum value)
        {
            if (value is null)
            {
                return string.Empty;
            }

            var name = value.ToString();
            var attribute = value.GetType().GetField(name)?.GetCustomAttribute<TextAttribute>();
            if (attribute is null)
            {
                return name;
            }

            return attribute.IsResourceKey ? ResourcesProvider.GetString(attribute.Text) ?? attribute.Text : attribute.Text;
        }
    }
}
