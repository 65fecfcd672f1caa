/*
 * Collects ITilePluginMapObjectProvider instances through the AggregatedService base and reports
 * them to subscribers of TilePluginMapObjectProvidersInitOrAdded. A new subscriber is called at
 * once with the providers already aggregated, then again with each batch that OnServicesAdded
 * receives later. Subscribing the same handler twice is ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Lantedor.Mobile.Maps.Interfaces;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services;
using Lantedor.Workspace.Services;

namespace Lantedor.Mobile.Maps.Services
{
    internal sealed class TilePluginMapObjectProviderRegistrationService : AggregatedService<ITilePluginMapObjectProvider>,
                                                                           ITilePluginMapObjectProviderRegistrationService
    {
        #region Events

        /// <inheritdoc/>
        public event EventHandler<IEnumerable<ITilePluginMapObjectProvider>> TilePluginMapObjectProvidersInitOrAdded
        {
            add
            {
                // When nothing is subscribed yet, the null-conditional yields null, which is not
                // true, so the first handler is always accepted. A handler already in the
                // invocation list is skipped, so it is neither added twice nor replayed.
                if (_tilePluginMapObjectProvidersInitOrAdded?.GetInvocationList().Contains(value) != true)
                {
                    _tilePluginMapObjectProvidersInitOrAdded += value;
                    // Replaying the current items lets a late subscriber see providers that were
                    // registered before it subscribed.
                    value?.Invoke(this, AggregatedServiceItems);
                }
            }
            remove
            {
                // Only handlers actually in the list are removed.
                if (_tilePluginMapObjectProvidersInitOrAdded ?.GetInvocationList().Contains(value)==true)
                {
                    _tilePluginMapObjectProvidersInitOrAdded -= value;
                }
            }
        }

        private event EventHandler<IEnumerable<ITilePluginMapObjectProvider>>? _tilePluginMapObjectProvidersInitOrAdded;

        #endregion

        #region Methods

        /// <inheritdoc/>
        protected override void OnServicesAdded(IEnumerable<ITilePluginMapObjectProvider> providers)
        {
            base.OnServicesAdded(providers);
            // Subscribers receive just the newly added batch here, not the full aggregated set.
            _tilePluginMapObjectProvidersInitOrAdded?.Invoke(this, providers);
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TilePluginMapObjectProviderRegistrationService"/> class.
        /// </summary>
        /// <param name="aggregatedServiceAddedEvent">The aggregated service added event.</param>
        /// <param name="serviceLocator">The service locator.</param>
        public TilePluginMapObjectProviderRegistrationService(AggregatedServiceAddedEvent aggregatedServiceAddedEvent, IServiceLocator serviceLocator)
            : base(aggregatedServiceAddedEvent, serviceLocator)
        {
        }
    }
}
