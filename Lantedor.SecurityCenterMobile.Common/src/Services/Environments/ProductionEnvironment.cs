/*
 * Reports the production environment as active when DEBUG is absent and PRODUCTION, MILELIO or
 * HORIZON is defined.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.SecurityCenterMobile.Common.Services.Environments.PreProcessorSymbols;

namespace Lantedor.SecurityCenterMobile.Common.Services.Environments;

internal sealed class ProductionEnvironment : IEnvironment
{
    private readonly IPreProcessorSymbolService _preProcessorSymbolService;

    public string Id => CoreEnvironment.Production.ToText();

    public ProductionEnvironment(IPreProcessorSymbolService preProcessorSymbolService)
    {
        _preProcessorSymbolService = preProcessorSymbolService;
    }

    public bool IsActive()
    {
        var isDebug = _preProcessorSymbolService.IsDefined("DEBUG");
        var isProduction = _preProcessorSymbolService.IsDefined("PRODUCTION") 
                           || _preProcessorSymbolService.IsDefined("MILELIO")
                           || _preProcessorSymbolService.IsDefined(HorizonPreProcessorSymbolDetector.HorizonSymbol);

        // DEBUG outweighs the rest: with DEBUG and HORIZON both defined the result is false, and
        // with only MILELIO it is true.
        return !isDebug && isProduction;
    }
}
