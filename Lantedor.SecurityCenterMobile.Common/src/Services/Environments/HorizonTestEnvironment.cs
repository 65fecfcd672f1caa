/*
 * Reports the HORIZON_TEST environment as active only when that one symbol is defined, and uses
 * the symbol text as its Id.
 */
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.SecurityCenterMobile.Common.Services.Environments.PreProcessorSymbols;

namespace Lantedor.SecurityCenterMobile.Common.Services.Environments;

internal sealed class HorizonTestEnvironment : IEnvironment
{
    private readonly IPreProcessorSymbolService _preProcessorSymbolService;

    public HorizonTestEnvironment(IPreProcessorSymbolService preProcessorSymbolService)
    {
        _preProcessorSymbolService = preProcessorSymbolService;
    }

    public string Id => HorizonTestPreProcessorSymbolDetector.HorizonTestSymbol;

    /// <summary>
    /// Unlike HorizonEnvironment it does not accept HORIZON, so a build with only HORIZON leaves it
    /// inactive.
    /// </summary>
    public bool IsActive() => _preProcessorSymbolService.IsDefined(HorizonTestPreProcessorSymbolDetector.HorizonTestSymbol);
}
