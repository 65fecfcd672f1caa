/*
 * Finds the partitions on which the current user holds a given privilege, using one privilege for
 * assignable partitions and another for removable ones. Both paths ask a PartitionManager entity
 * that is loaded on first use. The system partition is removed from both results.
 */
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Manager;

namespace Lantedor.Mobile.AccessControl.Services;

internal sealed class PartitionManagerService : IPartitionManagerService
{
    /// <summary>
    /// This stays null until the first query, then keeps the fetched manager for later calls.
    /// </summary>
    private PartitionManager? _partitionManager;
    private readonly IEntityGetter _entityGetter;

    public PartitionManagerService(IEntityGetter entityGetter)
    {
        _entityGetter = entityGetter;
    }

    public async Task<IEnumerable<IEntity>> GetAssignablePartitionsAsync(
        CancellationToken? cancellationToken = default)
    {
        var grantedPartitions =
            await GetGrantedPrivilegedPartitionsAsync(new Guid("2cb1308f-1e15-4a5d-897f-876004020366"),
                cancellationToken);

        // The system partition is left out even when the privilege is granted on it, so it is
        // never offered for assignment.
        return grantedPartitions.Where(entity => entity.Id != Guids.SystemPartition);
    }
    
    public async Task<IEnumerable<IEntity>> GetRemovablePartitionsAsync(
        CancellationToken? cancellationToken = default)
    {
        var grantedPartitions =
            await GetGrantedPrivilegedPartitionsAsync(new Guid("b50a0b91-eddd-4c60-8725-744c304210b5"),
                cancellationToken);

        // The same exclusion applies here, so the system partition is never offered for removal
        // either.
        return grantedPartitions.Where(entity => entity.Id != Guids.SystemPartition);
    }

    private async Task<IEnumerable<IEntity>> GetGrantedPrivilegedPartitionsAsync(Guid privilege,
        CancellationToken? token = default)
    {
        // The manager is fetched only when nothing is cached yet, and the fetched instance is then
        // kept for every later call.
        _partitionManager ??= await _entityGetter.GetAsync<PartitionManager>();
        var grantedPrivileges = await _partitionManager.GetGrantedPrivilegedPartitionsAsync(privilege, token);

        return grantedPrivileges;
    }
}
