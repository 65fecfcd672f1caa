using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols.Detectors;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;

namespace Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols
{
    /// <summary>
    /// <see cref="IPreProcessorSymbolService"/> knowing DEBUG and RELEASE from this build and the
    /// other symbols from the registered <see cref="IPreProcessorSymbolDetector"/>s. In a
    /// development build, a symbol overridden from the developer settings takes that value.
    /// </summary>
    public sealed class PreProcessorSymbolService : IPreProcessorSymbolService
    {
        private readonly IEnumerable<IPreProcessorSymbolDetector> _detectors;
        private readonly IValueProviderOverrider<IPreProcessorSymbolService> _overrider;

        /// <summary>
        /// Initializes the service.
        /// </summary>
        public PreProcessorSymbolService(IEnumerable<IPreProcessorSymbolDetector> detectors, IValueProviderOverrider<IPreProcessorSymbolService> overrider = null)
        {
            _detectors = detectors ?? Enumerable.Empty<IPreProcessorSymbolDetector>();
            _overrider = overrider;
        }

        /// <inheritdoc />
        public bool IsDefined(string symbol)
        {
            if (IsBuildSymbol("DEBUG") && _overrider is not null
                && _overrider.TryGetOverridenValue(typeof(bool), symbol, out var overridden) && overridden is bool value)
            {
                return value;
            }

            return IsBuildSymbol(symbol)
                   || _detectors.Any(detector => string.Equals(detector.Symbol, symbol, StringComparison.Ordinal) && detector.IsDefined);
        }

        private static bool IsBuildSymbol(string symbol) => symbol switch
        {
#if DEBUG
            "DEBUG" => true,
#endif
#if RELEASE
            "RELEASE" => true,
#endif
            _ => false,
        };
    }
}
