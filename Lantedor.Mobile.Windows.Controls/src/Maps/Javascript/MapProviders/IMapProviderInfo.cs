/*
 * Describes a map provider: its type id, kind and validity, options fetched asynchronously from
 * parameters, bounds for a maximum zoom, and provider-specific changes to map options.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders
{
    public interface IMapProviderInfo
    {
        Guid ProviderTypeId { get; }
        MapProviderType Type { get; }
        bool IsValid { get; }

        Task<IMapProviderOptions> GetOptionsAsync(MapProviderParameters parameters);

        double[,] GetBounds(double maxZoom);

        /// <summary>
        /// Both arguments are passed by ref, so an implementation may replace either object, not
        /// only change its contents.
        /// </summary>
        void ApplyProviderSpecificMapOptions(ref MapOptions leafletMapOptions, ref IMapProviderOptions mapProviderOptions);
    }
}
