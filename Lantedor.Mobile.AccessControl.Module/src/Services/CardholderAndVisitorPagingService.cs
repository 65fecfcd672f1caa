/*
 * Pages through cardholders and visitors as one merged list. GetNextPageAsync fetches in parallel,
 * and only for entity types the user holds the privilege for. It fetches the next server page of
 * each type whose PagingState supply has fewer than pageSize items. Fetched items are buffered per
 * type, both buffers are sorted together, and the first pageSize items are returned and removed
 * from the buffers; leftovers wait for the next call. The paging states and the remembered name,
 * filter and sort live on the instance, so a change in any of them, or forceRestart, starts again
 * from page one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace.Attributes;
using Microsoft.Extensions.Logging;
using AccessStatus = Lantedor.Mobile.AccessControl.Data.CardholderAccessStatusFilter;

namespace Lantedor.Mobile.AccessControl.Services
{
    [PrivilegeUsage("{db9d9c99-f571-4202-b768-d5585b6e1614}", "{75be2d69-ed8b-411c-9cad-74bc623b65d2}")]
    internal sealed class CardholderAndVisitorPagingService : ICardholderAndVisitorPagingService
    {
        private readonly IEntityGetter _entityGetter;
        private readonly ILogger _logger;

        /// <summary>
        /// Privilege checks are made once at construction; a type without its privilege is never
        /// fetched and adds nothing to the merge.
        /// </summary>
        private readonly bool _canFetchCardholders;
        private readonly bool _canFetchVisitors;

        private readonly PagingState _cardholderPagingState = new PagingState();
        private readonly PagingState _visitorPagingState = new PagingState();
        private string _currentNameFilter;
        private AccessStatus _currentAccessStatusFilter;
        /// <summary>
        /// Nullable so that the first call always differs from it and resets both paging states.
        /// </summary>
        private CardholderSortingOptions? _currentSortingOptions;

        private readonly EntityComparer _entityComparer = new EntityComparer();

        public CardholderAndVisitorPagingService(IEntityGetter entityGetter, IUserIdentityClaimsService claimsService, ILogger<CardholderAndVisitorPagingService> logger)
        {
            _entityGetter = entityGetter;
            _logger = logger;

            _canFetchCardholders = claimsService.HasPrivilege("{db9d9c99-f571-4202-b768-d5585b6e1614}");
            _canFetchVisitors = claimsService.HasPrivilege("{75be2d69-ed8b-411c-9cad-74bc623b65d2}");
        }

        public async Task<IEnumerable<IEntity>> GetNextPageAsync(string nameFilter, AccessStatus accessStatusFilter, CardholderSortingOptions sortingOptions, int pageSize, bool forceRestart, CancellationToken cancellationToken = default)
        {
            // A zero or negative page size returns an empty result without touching paging state.
            if (pageSize < 1) return [];

            // Must run before the queries are built, since they read CurrentPage to choose the
            // page to request.
            ResetPagingIfNecessary(nameFilter, accessStatusFilter, sortingOptions, forceRestart);

            // The linked source lets one failed fetch cancel the other while still following the
            // caller's token.
            using var localCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);

            var tasks = new List<Task>();

            ICardholderQuery cardholderQuery = CreateCardholderQuery(nameFilter, accessStatusFilter, sortingOptions);
            Task<List<ICardholderEntity>> cardholderEntitiesTask = GetNextPageEntitiesAsync<ICardholderEntity>(cardholderQuery, pageSize, _canFetchCardholders, _cardholderPagingState, localCancellationTokenSource.Token);
            tasks.Add(cardholderEntitiesTask);

            IVisitorQuery visitorQuery = CreateVisitorQuery(nameFilter, accessStatusFilter, sortingOptions);
            Task<List<IVisitorEntity>> visitorEntitiesTask = GetNextPageEntitiesAsync<IVisitorEntity>(visitorQuery, pageSize, _canFetchVisitors, _visitorPagingState, localCancellationTokenSource.Token);
            tasks.Add(visitorEntitiesTask);

            while (tasks.Any())
            {
                Task finishedTask = await Task.WhenAny(tasks);

                // On the first fault the other fetch is cancelled and an empty page is returned,
                // with paging state unchanged.
                if (finishedTask.IsFaulted)
                {
                    await localCancellationTokenSource.CancelAsync();

                    _logger.LogWarning("The calls to fetch cardholders and visitors failed");

                    return [];
                }

                tasks.Remove(finishedTask);
            }

            // After a caller cancellation the page is dropped here, before any Result is read or
            // paging state changes.
            if (cancellationToken.IsCancellationRequested) return [];

            UpdatePagingState(cardholderEntitiesTask.Result, _cardholderPagingState, pageSize);
            UpdatePagingState(visitorEntitiesTask.Result, _visitorPagingState, pageSize);

            IEnumerable<IEntity> mergedEntities = ExtractMergedEntities(pageSize, sortingOptions, _cardholderPagingState, _visitorPagingState);

            return mergedEntities;
        }

        private ICardholderQuery CreateCardholderQuery(string nameFilter, AccessStatus accessStatusFilter, CardholderSortingOptions cardholderSortingOptions)
        {
            ICardholderQuery cardholderQuery = CreateBaseQuery<CardholderQuery>(EntityFieldsHelper.BasicCardholdersFields.Fields, _cardholderPagingState);

            cardholderQuery.FullName = nameFilter;
            // Only first-name orders are sent to the server; last-name sorts rely on the local
            // ordering in ExtractMergedEntities.
            if (cardholderSortingOptions is CardholderSortingOptions.FirstNameAscending or CardholderSortingOptions.FirstNameDescending)
            {
                cardholderQuery.FirstNameOrder = cardholderSortingOptions.ToSortingOption();
            }

            ApplyAccessStatusFilterToQuery(accessStatusFilter, cardholderQuery.AccessStatus);

            return cardholderQuery;
        }

        private IVisitorQuery CreateVisitorQuery(string nameFilter, AccessStatus accessStatusFilter, CardholderSortingOptions cardholderSortingOptions)
        {
            IVisitorQuery visitorQuery = CreateBaseQuery<VisitorQuery>(EntityFieldsHelper.BasicVisitorsFields.Fields, _visitorPagingState);

            visitorQuery.FullName = nameFilter;
            if (cardholderSortingOptions is CardholderSortingOptions.FirstNameAscending or CardholderSortingOptions.FirstNameDescending)
            {
                visitorQuery.FirstNameOrder = cardholderSortingOptions.ToSortingOption();
            }

            ApplyAccessStatusFilterToQuery(accessStatusFilter, visitorQuery.AccessStatus);

            return visitorQuery;
        }

        private T CreateBaseQuery<T>(IEnumerable<string> queryFields, PagingState pagingState) where T : IEntityQuery, new()
        {
            // Requests the page after the last one consumed: page 1 after a reset, then 2, 3 and
            // so on as UpdatePagingState advances CurrentPage.
            T query = new T
            {
                Page = pagingState.CurrentPage + 1
            };
            query.Fields.AddRange(queryFields);
            return query;
        }

        private static void ApplyAccessStatusFilterToQuery(AccessStatus accessStatusFilter, List<string> accessStatusToFilter)
        {
            // When all statuses are wanted, the list is left empty and no status values are added
            // to the query.
            if (accessStatusFilter.ShowAll) return;

            // Otherwise this starts from every status value the SDK defines and removes the
            // unticked ones. For example, with inactive hidden it keeps every value except
            // "Inactive".
            accessStatusToFilter.AddRange(Lantedor.Sdk.Rest.Client.Client.Enumerations.AccessStatus.Values);
            if (!accessStatusFilter.ShowActive)
            {
                accessStatusToFilter.Remove("Active");
            }
            if (!accessStatusFilter.ShowInactive)
            {
                accessStatusToFilter.Remove("Inactive");
            }
            if (!accessStatusFilter.ShowExpired)
            {
                accessStatusToFilter.Remove("Expired");
            }
        }

        private void ResetPagingIfNecessary(string nameFilter, AccessStatus accessStatusFilter, CardholderSortingOptions sortingOptions, bool forceRestart)
        {
            // A different name, filter or sort, or forceRestart, clears both buffers and returns
            // to page zero, since items fetched under the old criteria no longer fit.
            if (forceRestart || _currentNameFilter != nameFilter || !Equals(accessStatusFilter, _currentAccessStatusFilter) || _currentSortingOptions != sortingOptions)
            {
                _cardholderPagingState.Reset();
                _visitorPagingState.Reset();

                _currentNameFilter = nameFilter;
                _currentAccessStatusFilter = accessStatusFilter;
                _currentSortingOptions = sortingOptions;
            }
        }

        private Task<List<TEntityType>> GetNextPageEntitiesAsync<TEntityType>(IEntityQuery entityQuery, int pageSize, bool canFetchEntities, PagingState pagingState, CancellationToken cancellationToken) where TEntityType : class, IEntity
        {
            entityQuery.PageSize = pageSize;

            // The fetch is skipped, yielding a null list, when the privilege is missing, no
            // further page was reported or the buffer already holds a full page. For example,
            // pageSize 20 with 25 buffered cardholders fetches only visitors.
            return canFetchEntities && pagingState.HasAnotherPage && pagingState.EntitySupply.Count() < pageSize
                ? _entityGetter.GetEntitiesAsync<TEntityType>(entityQuery, cancellationToken)
                : Task.FromResult<List<TEntityType>>(null);
        }

        private void UpdatePagingState(IEnumerable<IEntity> newEntities, PagingState pagingState, int pageSize)
        {
            // Null means the fetch was skipped, so the state is left as is.
            if (newEntities == null) return;

            if (newEntities.Any())
            {
                // More than pageSize items means another page exists, and the last item is held
                // back as ExpectedFirstEntityOfNextPage. With pageSize 20, 21 items add 20 to the
                // buffer; 20 or fewer add all and end paging.
                if (newEntities.Count() > pageSize)
                {
                    pagingState.HasAnotherPage = true;
                    pagingState.ExpectedFirstEntityOfNextPage = newEntities.Last();
                }
                else
                {
                    pagingState.HasAnotherPage = false;
                    pagingState.ExpectedFirstEntityOfNextPage = null;
                }

                pagingState.CurrentPage += 1;

                pagingState.EntitySupply.AddRange(pagingState.HasAnotherPage ? newEntities.SkipLast(1) : newEntities);
            }
            else
            {
                // An empty result ends paging without advancing CurrentPage.
                pagingState.HasAnotherPage = false;
            }
        }

        private IEnumerable<IEntity> ExtractMergedEntities(int pageSize, CardholderSortingOptions sortingOptions, PagingState cardholderPagingState, PagingState visitorPagingState)
        {
            var fullPageSupply = cardholderPagingState.EntitySupply.Concat(visitorPagingState.EntitySupply);
            // Any sort value outside the four cases keeps the buffered cardholders before the
            // visitors, each in buffer order.
            IEnumerable<IEntity> orderedPageSupply = sortingOptions switch
            {
                CardholderSortingOptions.FirstNameAscending => fullPageSupply.OrderBy(entity => entity, CardholderOrVisitorFirstNameComparer.Instance),
                CardholderSortingOptions.FirstNameDescending => fullPageSupply.OrderByDescending(entity => entity, CardholderOrVisitorFirstNameComparer.Instance),
                CardholderSortingOptions.LastNameAscending => fullPageSupply.OrderBy(entity => entity, CardholderOrVisitorLastNameComparer.Instance),
                CardholderSortingOptions.LastNameDescending => fullPageSupply.OrderByDescending(entity => entity, CardholderOrVisitorLastNameComparer.Instance),
                _ => fullPageSupply
            };

            // For example, with pageSize 3, cardholders [Ann, Cid, Eve] and visitors [Bob, Dan]
            // under first-name ascending, this returns Ann, Bob, Cid and leaves [Eve] and [Dan]
            // for the next call.
            var finalPageSupply = orderedPageSupply.Take(pageSize).ToList();
            // Removes the returned items from each buffer using _entityComparer, so the next call
            // does not return them again.
            cardholderPagingState.EntitySupply = cardholderPagingState.EntitySupply.Except(finalPageSupply, _entityComparer).ToList();
            visitorPagingState.EntitySupply = visitorPagingState.EntitySupply.Except(finalPageSupply, _entityComparer).ToList();

            return finalPageSupply;
        }

        /// <summary>
        /// Per-type cursor: CurrentPage counts server pages consumed, HasAnotherPage gates further
        /// fetches and EntitySupply buffers fetched items not yet returned.
        /// </summary>
        private sealed class PagingState
        {
            public List<IEntity> EntitySupply { get; set; } = new();
            public int CurrentPage { get; set; } = 0;
            public bool HasAnotherPage { get; set; } = true;
            public IEntity ExpectedFirstEntityOfNextPage { get; set; } = null;

            public void Reset()
            {
                EntitySupply.Clear();
                CurrentPage = 0;
                HasAnotherPage = true;
                ExpectedFirstEntityOfNextPage = null;
            }
        }
    }
}
