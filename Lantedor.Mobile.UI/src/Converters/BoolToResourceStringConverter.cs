/*
 * Maps a bool to a localized string looked up by key through a resources service, which is
 * resolved once per converter instance. It also maps such a string back to a bool. Convert returns
 * an empty string when the chosen key is empty. ConvertBack compares the incoming text with the
 * lookup results for both keys, and any text matching neither gives false.
 */
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using System;

namespace Lantedor.Mobile.UI.Converters
{
    public sealed class BoolToResourceStringConverter : ValueConverter<bool, string>
    {
        private readonly IResourcesProviderService _resourcesProviderService = InstanceResolver.Resolve<IResourcesProviderService>();

        public string TrueResourceString { get; set; } = string.Empty;

        public string FalseResourceString { get; set; } = string.Empty;

        public override string Convert(bool value)
        {
            // Example: value true with TrueResourceString left empty yields an empty string
            // without calling the service.
            return value ? TrueResourceString == string.Empty ? string.Empty : _resourcesProviderService.GetString(TrueResourceString) : FalseResourceString == string.Empty ? string.Empty : _resourcesProviderService.GetString(FalseResourceString);
        }

        public override bool ConvertBack(string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                if (value == _resourcesProviderService.GetString(TrueResourceString))
                {
                    return true;
                }

                if (value == _resourcesProviderService.GetString(FalseResourceString))
                {
                    return false;
                }
            }

            return false;
        }
    }
}
