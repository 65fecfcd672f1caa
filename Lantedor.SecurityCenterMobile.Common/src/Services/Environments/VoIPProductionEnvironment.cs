/*
 * Reports the VoIP environment as active whenever the environment registered under the Production
 * key is active, or when RELEASE is defined.
 */
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;

namespace Lantedor.SecurityCenterMobile.Common.Services.Environments;

class VoIPProductionEnvironment : IEnvironment
{
    private readonly IPreProcessorSymbolService _preProcessorSymbolService;
    private readonly IEnvironment _productionEnvironment;

    public string Id => CoreEnvironment.VoIP.ToText();

    public VoIPProductionEnvironment(IPreProcessorSymbolService preProcessorSymbolService, IContainerProvider containerProvider)
    {
        // The production environment is resolved once, in the constructor. If none is registered
        // under that key, construction fails with a NullReferenceException.
        _productionEnvironment = containerProvider.Resolve<IEnvironment>(null, CoreEnvironment.Production);
        if (_productionEnvironment is null)
        {
            throw new NullReferenceException("No Production Environment was registered with a Key");
        }

        _preProcessorSymbolService = preProcessorSymbolService;
    }
		
    public bool IsActive()
    {
        return _productionEnvironment.IsActive() || _preProcessorSymbolService.IsDefined("RELEASE");
    }
}
