using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services.FeatureFlags;

namespace Lantedor.Mobile.Core.Extensions
{
    /// <summary>
    /// Gives markup whether a feature flag is switched on, so a view can show or hide the parts of
    /// a feature.
    /// </summary>
    [ContentProperty(nameof(FeatureFlag))]
    public sealed class FeatureFlagToBooleanMarkupExtension : IMarkupExtension<bool>
    {
        /// <summary>
        /// The flag to read.
        /// </summary>
        public FeatureFlag FeatureFlag { get; set; }

        /// <inheritdoc />
        public bool ProvideValue(IServiceProvider serviceProvider)
        {
            return InstanceResolver.Resolve<IFeatureFlagService>().IsFlagEnabled(FeatureFlag);
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
