/*
 * Tells whether the bound item is the first element of a bindable ParentCollection, with an option
 * to invert the answer.
 */
using Microsoft.Maui.Controls;
using System;
using System.Collections;
using System.Globalization;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class IsFirstItemConverter : BindableObject, IValueConverter
    {
        public bool InvertBool { get; set; } = false;

        public static readonly BindableProperty ParentCollectionProperty =
           BindableProperty.Create(
               propertyName: nameof(ParentCollection),
               returnType: typeof(IEnumerable),
               declaringType: typeof(IEnumerable),
               defaultValue: null,
               defaultBindingMode: BindingMode.OneWay);

        public object ParentCollection
        {
            get => (IEnumerable)GetValue(ParentCollectionProperty);
            set => SetValue(ParentCollectionProperty, value);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool result = false;

            if (ParentCollection is IEnumerable enumerable)
            {
                // Only the first element is read. The comparison is object == object, so it uses
                // reference equality, and an equal but distinct object does not count as first.
                var enumerator = enumerable.GetEnumerator();
                if(enumerator.MoveNext())
                {
                    result = enumerator.Current == value;
                }
            }
            else
            {
                // With no collection the result is InvertBool: false normally and true when
                // inverted. This is the same outcome an empty collection produces.
                return InvertBool;
            }

            // Example: collection [a, b], value a, InvertBool false gives true; value b gives
            // false.
            return InvertBool ? !result : result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way use is supported.
            throw new NotSupportedException();
        }
    }
}
