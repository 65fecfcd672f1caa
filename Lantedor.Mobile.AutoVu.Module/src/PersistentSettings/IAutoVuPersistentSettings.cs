/*
 * Extends the persistent settings with plate report options: whether offline entities are shown,
 * and which entity types filter the plate report and hit rules lists.
 */
using Lantedor.Mobile.Client.Model;
using Lantedor.Sdk.Rest.Client.Helpers;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.AutoVu.PersistentSettings
{
    public interface IAutoVuPersistentSettings : IPersistentSettings
    {
        bool PlateReportShowOfflineEntities { get; set; }

        ISet<string> PlateReportEntityTypesFilter { get; set; }

        ISet<string> HitRulesEntityTypesFilter { get; set; }
    }
}
