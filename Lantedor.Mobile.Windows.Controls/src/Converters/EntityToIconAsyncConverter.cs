/*
 * Resolves an icon for an entity asynchronously, for use through
 * ObjectToBindingContextAsyncConverter. A selected IEntityItem short-circuits to the check icon
 * without asking the resolver. Otherwise the unwrapped entity, or the raw value, goes to the icon
 * resolver with this converter as context.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Interfaces.Data;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class EntityToIconAsyncConverter : ObjectToBindingContextAsyncConverter.IAsyncValueConverter
    {
        private readonly IIconResolverService _iconResolverService;

        public bool ReturnAsIcon { get; set; } = false;

        public EntityToIconAsyncConverter()
        {
            _iconResolverService = InstanceResolver.Resolve<IIconResolverService>();
        }

        public async Task<object> Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icon = Icons.None;

            if (value is IEntityItem entityItem)
            {
                value = entityItem.Entity;

                if (entityItem.IsSelected)
                    icon = Icons.ValidateCircleDark;
            }

            if (icon == Icons.None)
                icon = await _iconResolverService.GetFirstIconAsync(this, value) ?? Icons.None;

            // Icons.None, whether returned by the resolver or substituted for its null result,
            // yields null. Otherwise ReturnAsIcon chooses between the Icons value itself and what
            // GetIcon returns.
            if (icon != Icons.None)
            {
                if (!ReturnAsIcon)
                    return icon.GetIcon();
                else
                    return icon;
            }

            return null;
        }
    }
}
