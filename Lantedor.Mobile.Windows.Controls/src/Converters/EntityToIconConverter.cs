/*
 * Makes the same icon choice as the async variant, but for ordinary bindings, so it blocks until
 * the resolver finishes. The selected-item check icon still skips the resolver, and a None result
 * yields null.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Client.Enums;
using System;
using System.Globalization;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class EntityToIconConverter : OneWayValueConverter
    {
        private readonly IIconResolverService _iconResolverService;

        public bool ReturnAsIcon { get; set; } = false;

        public EntityToIconConverter()
        {
            _iconResolverService = this.GetService<IIconResolverService>();
        }

        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var icon = Icons.None;

            if (value is IEntityItem entityItem)
            {
                value = entityItem.Entity;

                if (entityItem.IsSelected)
                    icon = Icons.ValidateCircleDark;
            }

            if(icon == Icons.None)
                icon = Task.Run(async () => await _iconResolverService.GetFirstIconAsync(this, value)).Result ?? Icons.None;

            if (icon != Icons.None)
            {
                if(!ReturnAsIcon)
                    return icon.GetIcon();
                else
                    return icon;
            }
                

            return null;
        }
    }
}
