/*
 * Works out which access rules a cardholder cannot remove. First it fetches each rule's directly
 * linked cardholder ids in one queued transaction and builds a map from rule id to a set of
 * cardholder ids. Then it keeps a rule as mandatory if the rule is not deletable, or if the
 * caller's predicate reports it as assigned while the map shows no direct link to this cardholder.
 * A failed fetch is logged and leaves a partial or empty map instead of throwing.
 */
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Workspace.Transactions;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.AccessControl.Data
{
    public sealed class CardholderMandatoryAccessRulesGetter
    {
        private readonly ITransactionFactory _transactionFactory;
        private readonly ILogger _logger;
        public CardholderMandatoryAccessRulesGetter(ITransactionFactory transactionFactory, ILogger logger)
        {
            _transactionFactory = transactionFactory;
            _logger = logger;
        }

        public async Task<IEnumerable<AccessRuleItem>> GetMandatoryRulesAsync(IEnumerable<AccessRuleItem> allAccessRuleItems, Func<AccessRuleItem, bool> assignedAccessRuleItemsPredicate, Guid cardholderId, CancellationToken cancellationToken)
        {
            // The rules are materialized once so the same list serves both the fetch and the
            // filter.
            List<AccessRuleItem> accessRuleItems = allAccessRuleItems.ToList();

            Dictionary<Guid, HashSet<Guid>> accessRuleToCardholdersDirectRelationships = await GetDirectlyLinkedCardholdersAsync(accessRuleItems, cancellationToken);

            // The fetch swallows cancellation and returns whatever it has, so this line is what
            // turns a cancelled token into OperationCanceledException for the caller.
            cancellationToken.ThrowIfCancellationRequested();

            // Example: a deletable rule that the predicate reports as assigned and whose linked
            // set lacks cardholderId is returned as mandatory. If the set contains the id, the
            // assignment is direct and the rule is left out.
            return accessRuleItems
                .Where(accessRuleItem => !accessRuleItem.IsDeletable || (assignedAccessRuleItemsPredicate(accessRuleItem) && !AssignedDirectly(accessRuleItem)))
                .ToList();

            // A rule missing from the map, as after a failed or interrupted fetch, throws
            // KeyNotFoundException on lookup; the error is logged and the rule counts as not
            // directly assigned.
            bool AssignedDirectly(AccessRuleItem accessRuleItem)
            {
                try
                {
                    HashSet<Guid> cardholdersForRule = accessRuleToCardholdersDirectRelationships[accessRuleItem.Id];
                    return cardholdersForRule.Contains(cardholderId);
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "An error occurred while looking up the cardholders linked to access rule {RuleId}", accessRuleItem.Id);
                    return false;
                }
            }
        }

        private async Task<Dictionary<Guid, HashSet<Guid>>> GetDirectlyLinkedCardholdersAsync(IEnumerable<AccessRuleItem> accessRuleItems, CancellationToken token)
        {
            // Fetch all cardholders linked directly to all access rules
            Dictionary<Guid, HashSet<Guid>> linkedCardholders = new Dictionary<Guid, HashSet<Guid>>();
            try
            {
                // Each rule's cardholder query is queued on one shared transaction and runs only
                // when ExecuteAsync is called; each result callback records that rule's set of
                // linked ids.
                using (Transaction transaction = _transactionFactory.CreateTransaction())
                {
                    QueryFilter cardholderFilterFields = new QueryFilter("Id");
                    await accessRuleItems.AwaitOrCancelAsync(accessRuleItem => transaction.QueueAsync<ObservableCollection<IEntity>>(accessRuleItem.AccessRuleEntity.GetCardholdersAsync(cardholderFilterFields),
                                                                                        entities =>
                                                                                        {
                                                                                            // Only entities whose type is Cardholders go into
                                                                                            // the set; entities of any other type in the result
                                                                                            // are dropped.
                                                                                            linkedCardholders.Add(accessRuleItem.Id, entities.Where(entity => entity.EntityType == "Cardholders").Select(entity => entity.Id).ToHashSet());

                                                                                            return Task.CompletedTask;
                                                                                        }), token);
                    token.ThrowIfCancellationRequested();

                    await transaction.ExecuteAsync(token).ConfigureAwait(false);

                    token.ThrowIfCancellationRequested();
                }
            }
            catch (Exception e)
            {
                // Errors that occur after cancellation are not logged; either way, the map built
                // so far is returned.
                if (!token.IsCancellationRequested)
                {
                    _logger.LogError(e, "An error occurred while fetching the cardholders linked to all access rules");
                }
            }

            return linkedCardholders;
        }

    }
}
