/*
 * Decides which of a cardholder's partitions are mandatory. It keeps every partition item whose
 * entity is absent from the removable set supplied by the partition manager service. Entities are
 * matched with EntityComparer rather than by reference.
 */
using Lantedor.Mobile.AccessControl.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.AccessControl.Data
{
    public sealed class CardholderMandatoryPartitionsGetter
    {
        public CardholderMandatoryPartitionsGetter(IPartitionManagerService partitionManagerService)
        {
            _partitionManagerService = partitionManagerService;
        }

        public async Task<IEnumerable<PartitionItem>> GetMandatoryPartitionsAsync(IEnumerable<PartitionItem> allPartitionItems, CancellationToken cancellationToken)
        {
            IEnumerable<IEntity> partitionsThatCanBeRemovedByUser = await GetGrantedPartitionsForPrivilegeAsync("b50a0b91-eddd-4c60-8725-744c304210b5", cancellationToken);

            // The result is a lazy query over the caller's sequence and the removable set, so it
            // is evaluated only when enumerated.
            return allPartitionItems.Where(item => !partitionsThatCanBeRemovedByUser.Contains(item.Entity, _entityComparer));
        }

        private Task<IEnumerable<IEntity>> GetGrantedPartitionsForPrivilegeAsync(string privilege, CancellationToken cancellationToken)
        {
            // If the string does not parse as a GUID, the removable set is empty, so every
            // partition is returned as mandatory.
            if (!Guid.TryParse(privilege, out Guid privilegeId))
            {
                return Task.FromResult(Enumerable.Empty<IEntity>());
            }

            return _partitionManagerService.GetRemovablePartitionsAsync(cancellationToken);
        }

        private readonly IPartitionManagerService _partitionManagerService;
        private readonly EntityComparer _entityComparer = new EntityComparer();
    }
}
