/*
 * Names the HORIZON_TEST symbol, shared as a constant with the environments, and always reports it
 * as not defined.
 */
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols.Detectors;

namespace Lantedor.SecurityCenterMobile.Common.Services.Environments.PreProcessorSymbols;

internal sealed class HorizonTestPreProcessorSymbolDetector : IPreProcessorSymbolDetector
{
    public const string HorizonTestSymbol = "HORIZON_TEST";

    public string Symbol =>HorizonTestSymbol;

    public bool IsDefined => false;
}
