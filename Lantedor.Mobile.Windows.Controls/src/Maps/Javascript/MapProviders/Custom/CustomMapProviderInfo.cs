/*
 * Map provider for a custom tile source: every GetOptionsAsync call returns a new
 * CustomMapProviderOptions holding the URL given at construction, as an already completed task
 * that ignores the parameters.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Image;
using Lantedor.Mobile.Client;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders.Custom
{
    public class CustomMapProviderInfo : MapProviderInfo
    {
        public override MapProviderType Type { get; } = MapProviderType.Custom;
        /// <summary>
        /// Set only by the constructor; no other code here changes it.
        /// </summary>
        private string _url { get; set; }

        public CustomMapProviderInfo(Guid id, string url) : base(id)
        {
            _url = url;
        }

        public override Task<IMapProviderOptions> GetOptionsAsync(MapProviderParameters parameters)
        {
            return Task.FromResult((IMapProviderOptions)new CustomMapProviderOptions
            {
                Url = _url
            });
        }
    }
}
