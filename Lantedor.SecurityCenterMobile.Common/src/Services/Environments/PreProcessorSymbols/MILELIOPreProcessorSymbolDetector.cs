/*
 * Names the MILELIO symbol as a literal and always reports it as not defined.
 */
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols.Detectors;

namespace Lantedor.SecurityCenterMobile.Common.Services.Environments.PreProcessorSymbols;

class MILELIOPreProcessorSymbolDetector : IPreProcessorSymbolDetector
{
    public string Symbol => "MILELIO";

    public bool IsDefined => false;
}
