/*
 * Downloads entities by id through the client, requesting a fixed list of intrusion state fields
 * such as arming, alarm, input and output state. It then passes the results through the intrusion
 * entity wrapper before returning them, for both the batch and the single-entity call.
 */
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.IntrusionDetection.Services;

internal class IntrusionEntityDownloader : IIntrusionEntityDownloader
{
    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IIntrusionEntityWrapper _intrusionEntityWrapper;
    /// <summary>
    /// The field names requested on every download, whether for areas, input devices or output
    /// devices.
    /// </summary>
    private readonly string[] _requiredFields = new HashSet<string>
    {
        "AlarmState",
        "ArmingState",
        "DeviceType",
        "OutputState",
        "InputState",
        "AlarmState",
        "InputType",
        "BypassedState",
    }.ToArray();

    public IntrusionEntityDownloader(IWorkspaceSecurityCenterClient scClient, IIntrusionEntityWrapper intrusionEntityWrapper)
    {
        _scClient = scClient;
        _intrusionEntityWrapper = intrusionEntityWrapper;
    }

    public async Task<IEnumerable<IEntity>> GetEntitiesAsync(IEnumerable<Guid> entityIds)
    {
        List<IEntity> entities = await _scClient.GetEntitiesAsync<IEntity>(entityIds, _requiredFields);
        return _intrusionEntityWrapper.Wrap(entities);
    }

    public async Task<IEntity> GetEntityAsync(Guid entityId)
    {
        // A single lookup goes through the list call, and an empty result gives null.
        return (await GetEntitiesAsync(new[] { entityId })).FirstOrDefault();
    }
}
