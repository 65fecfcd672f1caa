/*
 * Reports the HORIZON environment as active when either HORIZON or HORIZON_TEST is defined. A
 * HORIZON_TEST build therefore makes this environment and HorizonTestEnvironment active together.
 */
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.SecurityCenterMobile.Common.Services.Environments.PreProcessorSymbols;

namespace Lantedor.SecurityCenterMobile.Common.Services.Environments;

internal sealed class HorizonEnvironment : IEnvironment
{
    private readonly IPreProcessorSymbolService _preProcessorSymbolService;

    public HorizonEnvironment(IPreProcessorSymbolService preProcessorSymbolService)
    {
        _preProcessorSymbolService = preProcessorSymbolService;
    }

    /// <summary>
    /// Id is the symbol text itself rather than a core environment value.
    /// </summary>
    public string Id => HorizonPreProcessorSymbolDetector.HorizonSymbol;

    public bool IsActive() => _preProcessorSymbolService.IsDefined(HorizonPreProcessorSymbolDetector.HorizonSymbol) ||
                              _preProcessorSymbolService.IsDefined(HorizonTestPreProcessorSymbolDetector.HorizonTestSymbol);
}
