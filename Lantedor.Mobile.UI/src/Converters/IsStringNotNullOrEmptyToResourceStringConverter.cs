/*
 * Replaces the bound value with a localized placeholder looked up by ResourceStringToUse when the
 * value is null, empty or not a string. Otherwise the value passes through unchanged.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class IsStringNotNullOrEmptyToResourceStringConverter : OneWayValueConverter
    {
        private readonly IResourcesProviderService _resourcesProviderService;

        public string ResourceStringToUse { get; set; }

        public IsStringNotNullOrEmptyToResourceStringConverter()
        {
            // The service is resolved in the constructor, so the container must be able to supply
            // it whenever this converter is created.
            _resourcesProviderService = InstanceResolver.Resolve<IResourcesProviderService>();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string s = value as string;
            // With no key set, every value is returned unchanged, including null.
            if (!string.IsNullOrEmpty(ResourceStringToUse) && string.IsNullOrEmpty(s))
            {
                return _resourcesProviderService.GetString(ResourceStringToUse);
            }

            return value;
        }
    }
}
