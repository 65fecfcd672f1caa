/*
 * Bing map provider that passes its id and API key to the geo base class and differs from it only
 * by reporting MapProviderType.Bing.
 */
using System;
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Geo;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Google
{
    public class BingProviderInfo : GeoMapProviderInfo
    {
        public override MapProviderType Type { get; } = MapProviderType.Bing;

        public BingProviderInfo(Guid id, string apiKey) : base(id, apiKey)
        {
        }
    }
}
