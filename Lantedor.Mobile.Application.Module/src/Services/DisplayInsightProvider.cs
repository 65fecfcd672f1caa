/*
 * Reports the device display details returned by the trace helper under the "Display Information"
 * category. The dictionary is wrapped in an already completed task because no asynchronous work is
 * done.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services;

internal class DisplayInsightProvider : IInsightProvider
{
    public string Category => "Display Information";

    public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
    {
        Dictionary<string, string> displayInfo = TraceHelper.GetDeviceDisplayInfo();
        return Task.FromResult<IReadOnlyDictionary<string, string>>(displayInfo);
    }
}
