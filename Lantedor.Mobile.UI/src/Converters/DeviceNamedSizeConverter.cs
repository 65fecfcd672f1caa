using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.UI.Converters
{
    /// <summary>
    /// Gives the platform's font size for <see cref="NamedSize"/>, whatever the bound value; written
    /// inline as a markup extension, e.g. <c>{converters:DeviceNamedSizeConverter NamedSize=Title}</c>.
    /// </summary>
    public sealed class DeviceNamedSizeConverter : OneWayValueConverter, IMarkupExtension<IValueConverter>
    {
        public NamedSize NamedSize { get; set; } = NamedSize.Default;

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Device.GetNamedSize(NamedSize, typeof(Label));
        }

        public IValueConverter ProvideValue(IServiceProvider serviceProvider) => this;

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
