/*
 * Clustering settings for markers; MapOptions.CreateDefault sets a 50 radius, chunked loading and
 * no spiderfy.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;

public class ClusteringOption
{
        public bool ChunkedLoading { get; set; }

        public int MaxClusterRadius { get; set; }

        /// <summary>
        /// Only these two have explicit defaults: false here, true below.
        /// </summary>
        public bool RemoveOutsideVisibleBounds { get; set; } = false;

        public bool SpiderfyOnMaxZoom { get; set; }

        public bool ZoomToBoundsOnClick { get; set; } = true;
}
