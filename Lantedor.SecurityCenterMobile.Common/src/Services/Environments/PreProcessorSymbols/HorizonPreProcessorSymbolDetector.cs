/*
 * Names the HORIZON symbol, shared as a constant with the environments, and always reports it as
 * not defined.
 */
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols.Detectors;

namespace Lantedor.SecurityCenterMobile.Common.Services.Environments.PreProcessorSymbols;

internal sealed class HorizonPreProcessorSymbolDetector : IPreProcessorSymbolDetector
{
    public const string HorizonSymbol = "HORIZON";

    public string Symbol => HorizonSymbol;

    public bool IsDefined => false;
}
