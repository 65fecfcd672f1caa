/*
 * Shows an enum as text through the ToText extension. When enabled, it turns text back into a
 * value of the binding's target enum type, matching either a description attribute or a field
 * name.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Core.Extensions;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class EnumToStringConverter : IValueConverter
    {
        public bool ConvertBackUsingDescriptionAttribute { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is Enum enumValue)
            {
                return enumValue.ToText();
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Without ConvertBackUsingDescriptionAttribute, the incoming value is passed back
            // unchanged.
            if (ConvertBackUsingDescriptionAttribute)
            {
                if (!targetType.IsEnum) return null;

                // A field with a DescriptionAttribute is matched on its description only; a field
                // without one is matched on its name.
                foreach (var field in targetType.GetFields())
                {
                    if (Attribute.GetCustomAttribute(field, typeof(System.ComponentModel.DescriptionAttribute)) is System.ComponentModel.DescriptionAttribute descriptionAttribute)
                    {
                        if (descriptionAttribute.Description == (string)value) return field.GetValue(null);
                    }

                    else
                    {
                        if (field.Name == (string)value) return field.GetValue(null);
                    }
                }
                // No match, or a target type that is not an enum, yields null; only the no-match
                // case writes a console message.
                Console.WriteLine($"Could not find Enum of type {targetType} with the provided description", $"{value}");

                return null;
            }

            return value;
        }
    }
}
