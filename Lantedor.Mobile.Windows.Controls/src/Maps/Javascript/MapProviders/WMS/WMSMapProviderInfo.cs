/*
 * Supplies options for a WMS provider: a service URL plus one layer name per map server, taken in
 * the list's order.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.WMS;

public class WMSMapProviderInfo(Guid id, string url, IList<IMapServer> mapServers) : MapProviderInfo(id)
{
    public override MapProviderType Type => MapProviderType.WMS;

    private string _url { get; set; } = url;

    private IList<IMapServer> _mapServers { get; set; } = mapServers;

    public override Task<IMapProviderOptions> GetOptionsAsync(MapProviderParameters parameters)
    {
        // Layers is a new list built on each call; a null server list makes Select throw
        // ArgumentNullException.
        return Task.FromResult<IMapProviderOptions>(new WMSMapProviderOptions()
        {
            Url = _url,
            Layers = _mapServers.Select(mapServer => mapServer.Name).ToList()
        });
    }
}
