/*
 * Turns each pre-processor symbol detector into a boolean setting named after its symbol and
 * valued by whether that symbol is defined. The Select is lazy, so the detectors are read again
 * each time the returned sequence is enumerated.
 */
using System.Collections.Generic;
using System.Linq;

using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols.Detectors;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode.Services
{
    internal sealed class DevModeEnvironmentSource : IDevModeSettingsSource
    {
        private readonly IEnumerable<IPreProcessorSymbolDetector> _preProcessorSymbolDetectors;

        public DevModeEnvironmentSource(IEnumerable<IPreProcessorSymbolDetector> preProcessorSymbolDetectors)
        {
            _preProcessorSymbolDetectors = preProcessorSymbolDetectors;
        }

        public IEnumerable<Setting> GetSettings()
        {
            return _preProcessorSymbolDetectors.Select(preProcessorSymbolDetector => new Setting<bool>(preProcessorSymbolDetector.Symbol, preProcessorSymbolDetector.IsDefined));
        }
    }
}
