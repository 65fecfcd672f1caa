using System.Globalization;

namespace Lantedor.Mobile.Core.Converter
{
    /// <summary>
    /// Typed value converter: converts a <typeparamref name="TSource"/> from the binding's source to
    /// a <typeparamref name="TTarget"/> for the view, and back when <see cref="ConvertBack"/> is
    /// overridden. A value of another type reaches <see cref="Convert"/> as the default of
    /// <typeparamref name="TSource"/> when it cannot be converted to it.
    /// </summary>
    public abstract class ValueConverter<TSource, TTarget> : IValueConverter
    {
        /// <summary>
        /// Converts the source value for the view.
        /// </summary>
        public abstract TTarget Convert(TSource value);

        /// <summary>
        /// Converts the view's value back for the source; not supported unless overridden.
        /// </summary>
        public virtual TSource ConvertBack(TTarget value) =>
            throw new NotSupportedException($"{GetType().Name} only converts towards the view.");

        object IValueConverter.Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            Convert(CastTo<TSource>(value, culture));

        object IValueConverter.ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) =>
            ConvertBack(CastTo<TTarget>(value, culture));

        private static T CastTo<T>(object value, CultureInfo culture)
        {
            switch (value)
            {
                case T typed:
                    return typed;
                case null:
                    return default;
            }

            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            try
            {
                if (type.IsEnum)
                {
                    return value is string text ? (T)Enum.Parse(type, text, true) : (T)Enum.ToObject(type, value);
                }

                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(type))
                {
                    return (T)System.Convert.ChangeType(value, type, culture ?? CultureInfo.CurrentCulture);
                }
            }
            catch (Exception exception) when (exception is FormatException or InvalidCastException or ArgumentException or OverflowException)
            {
            }

            return default;
        }
    }
}
