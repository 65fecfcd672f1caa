using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using Domain = Lantedor.Mobile.Sipelia.Data.Domain;
using Api = Lantedor.Mobile.Sipelia.Data.API;

namespace Lantedor.Mobile.Sipelia.Services.API;

/// <summary>
/// This class is responsible for sanitizing/filtering the devices retrieved from the API.
/// </summary>
internal sealed class DeviceSanitizer : IDeviceSanitizer
{
    /// <summary>
    /// Sanitizes the replied device list from the API call.
    /// Filters out null/corrupted devices.
    /// </summary>
    /// <param name="apiDevices">The list of devices retrieved from the API call.</param>
    /// <returns>A sanitized and filtered list of devices.</returns>
    public IEnumerable<Domain.Device> Sanitize(IEnumerable<Api.ApiDevice> apiDevices)
    {
        if (apiDevices == null)
        {
            throw new ArgumentNullException("Received null apiDevices");
        }

        // Null devices map to null and are removed, so the list is free of nulls. The
        // null-forgiving operator on the return relies on this.
        var validDomainDevices = apiDevices.Select(Sanitize)
                                        .Where(device => device != null)
                                        .ToList();
        return validDomainDevices!;
    }

    /// <summary>
    /// Converts a single Data API device to a Domain device, returning null if the device cannot be converted.
    /// </summary>
    /// <param name="apiDevice">The device to convert.</param>
    /// <returns>An converted domain device, null if conversion failed/invalid.</returns>
    private Domain.Device? Sanitize(Api.ApiDevice apiDevice)
    {
        if (apiDevice == null)
        {
            return null;
        }

        // Every non-null device is kept, even when none of its entities convert.
        return new Domain.Device(apiDevice.Id, ConvertAttachedEntities(apiDevice.AttachedEntities));
    }

    /// <summary>
    /// Converts API entities to domain entities if possible. The resulting collection will not contain any null items.
    /// </summary>
    /// <param name="apiAttachedEntities">The API entities to be converted.</param>
    /// <returns>The resulting converted domain entities. This will not be null.</returns>
    private ISet<Domain.Entity> ConvertAttachedEntities(ISet<Api.ApiEntity> apiAttachedEntities)
    {
        // Created before the null check so that a missing set still yields an empty set instead of
        // null.
        HashSet<Domain.Entity> domainEntities = new();

        if (apiAttachedEntities == null)
            return domainEntities;

        foreach (var apiAttachedEntity in apiAttachedEntities)
        {
            var entity = ConvertAttachedEntity(apiAttachedEntity);
            if (entity != null)
            {
                // Being a HashSet, equal entities collapse into one, as judged by the entity's own
                // equality.
                domainEntities.Add(entity);
            }
        }

        return domainEntities;
    }

    private Domain.Entity? ConvertAttachedEntity(Api.ApiEntity apiAttachedEntity)
    {
        if (apiAttachedEntity == null)
            return null;

        return new Domain.Entity(apiAttachedEntity.Id, ConvertEntityType(apiAttachedEntity.Type));
    }

    private Domain.EntityType ConvertEntityType(Api.ApiEntityType apiEntityType)
    {
        return apiEntityType switch
        {
            Api.ApiEntityType.Device => Domain.EntityType.Device,
            Api.ApiEntityType.Zone => Domain.EntityType.Zone,
            Api.ApiEntityType.Camera => Domain.EntityType.Camera,
            Api.ApiEntityType.Door => Domain.EntityType.Door,
            _ => throw new NotImplementedException()
        };
    }
}
