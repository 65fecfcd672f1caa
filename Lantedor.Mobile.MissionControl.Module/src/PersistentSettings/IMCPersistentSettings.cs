/*
 * Stored filter settings that keep the offline-entity toggle and the allowed entity types
 * separately for the trigger filter and the incident filter.
 */
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.MissionControl.PersistentSettings {
public interface IMCPersistentSettings : IPersistentSettings
{
	bool IncidentTriggerFilterShowOfflineEntities { get; set; }
	bool IncidentFilterShowOfflineEntities { get; set; }
	ISet<string> IncidentTriggerFilterAllowedEntityTypes { get; set; }
    ISet<string> IncidentFilterAllowedEntityTypes { get; set; }
}
}
