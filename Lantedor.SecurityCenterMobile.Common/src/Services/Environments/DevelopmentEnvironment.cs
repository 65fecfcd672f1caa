/*
 * Reports the development environment as active when DEBUG, RELEASE or the HORIZON_TEST symbol is
 * defined. It can therefore be active alongside other environments that also check RELEASE or
 * HORIZON_TEST.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.SecurityCenterMobile.Common.Services.Environments.PreProcessorSymbols;

namespace Lantedor.SecurityCenterMobile.Common.Services.Environments;

internal sealed class DevelopmentEnvironment : IEnvironment
{
    private readonly IPreProcessorSymbolService _preProcessorSymbolService;

    /// <summary>
    /// Id is the text form of the core Development value.
    /// </summary>
    public string Id => CoreEnvironment.Development.ToText();

    public DevelopmentEnvironment(IPreProcessorSymbolService preProcessorSymbolService)
    {
        _preProcessorSymbolService = preProcessorSymbolService;
    }

    public bool IsActive()
    {
        //The release is used to test the debug configurations
        return _preProcessorSymbolService.IsDefined("DEBUG")
               || _preProcessorSymbolService.IsDefined("RELEASE")
               || _preProcessorSymbolService.IsDefined(HorizonTestPreProcessorSymbolDetector.HorizonTestSymbol);
    }
}
