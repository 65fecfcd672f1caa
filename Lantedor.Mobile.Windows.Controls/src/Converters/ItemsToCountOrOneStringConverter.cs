/*
 * Summarises a collection as one short string: the localised "none" text when it is null or empty,
 * the single item's name when there is one, or the item count otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Converters
{
    public sealed class ItemsToCountOrOneStringConverter : ValueConverter<IEnumerable<object>, string>
    {
        public override string Convert(IEnumerable<object> items)
        {
            // The resource service is resolved from the container on every call, before the null
            // check, so resolving it is a precondition even for null input.
            IResourcesProviderService resourcesProviderService = InstanceResolver.Resolve<IResourcesProviderService>();
            if (items == null)
                return resourcesProviderService.GetString("STR_NONE");

            // Materialising once gives a Count to switch on. For example, three items give "3", a
            // plain number with no unit text.
            List<object> list = items.ToList();
            // Only exactly one item shows its name. Any larger count shows a number instead.
            return list.Count switch
            {
                0 => resourcesProviderService.GetString("STR_NONE"),
                1 => GetItemValue(items.First()),
                _ => list.Count.ToString()
            };
        }

        private string GetItemValue(object item)
        {
            // A single null element shows as an empty string rather than the "none" text.
            if (item == null)
            {
                return String.Empty;
            }

            // The first matching pattern wins, so the EntityItem check comes before IEntity. Any
            // other object falls back to its own ToString.
            return item switch
            {
                EntityItem entityItem => entityItem.Name,
                IEntity entity => entity.Name,
                _ => item.ToString()
            };
        }
    }
}
