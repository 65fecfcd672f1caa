using System;
using System.Globalization;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    /// <summary>
    /// Make sure that the binding mode will be set to BindingMode.OneWay in XAML.
    /// Otherwise you will jave the Converter called twice.
    /// </summary>
    public sealed class ObjectToBindingContextAsyncConverter : OneWayValueConverter
    {
        public interface IAsyncValueConverter
        {
            Task<object> Convert(object value, Type targetType, object parameter, CultureInfo culture);
        }

        public IAsyncValueConverter AsyncConverter { get; set; }
        public object DefaultValue { get; set; }

        public ObjectToBindingContextAsyncConverter() { }

        /// <summary>
        /// Runs the async converter on the thread pool and binds to a task wrapper that shows
        /// DefaultValue until it finishes. A new task starts on every call.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Task<object> task = Task.Run(async () =>
            {
                return await AsyncConverter.Convert(value, targetType, parameter, culture);
            });

            return new ValueConverterBindableTask(task, DefaultValue);
        }
    }
}
