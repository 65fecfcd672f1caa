/*
 * Returns the common device information from TraceHelper, already completed as a task, under the
 * "Device Information" insight category.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Lantedor.Mobile.Core.Helpers;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services
{
    internal class DeviceInsightProvider : IInsightProvider
    {
        public string Category => "Device Information";

        public DeviceInsightProvider()
        {
        }

        public Task<IReadOnlyDictionary<string, string>> GetInsightsAsync()
        {
            return Task.FromResult<IReadOnlyDictionary<string, string>>(TraceHelper.GetCommonDeviceInfo());
        }
    }
}
