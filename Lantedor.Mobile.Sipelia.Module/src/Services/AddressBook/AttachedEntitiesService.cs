using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Timers;
using Microsoft.Extensions.Logging;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.API.Interfaces;
using ITimer = Lantedor.Mobile.Core.Timers.ITimer;

namespace Lantedor.Mobile.Sipelia.Services.AddressBook
{
    /// <summary>
    /// The attached entities services;
    /// can be used to know which entity is attached to a contact.
    /// An entity could be a door.
    /// </summary>
    public sealed class AttachedEntitiesService : IAttachedEntitiesService
    {
        /// <summary>
        /// The interval is 120,000 ms, so attached entities are refreshed every 2 minutes.
        /// </summary>
        private const int TIMER_INTERVAL_IN_MS = 120_000;
        private readonly ILogger _logger;
        private readonly IAddressBookService _addressBookService;
        private readonly ITimer _updateTimer;
        private readonly IAttachedEntitiesApiService _attachedEntityApiService;
        private readonly ConcurrentDictionary<Guid, ISet<Entity>> _attachedEntitiesDictionary;
        private Task? _attachedEntitiesBeingFetched;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="updateTimer">A timer that can execute an action in a certain intervals.</param>
        /// <param name="addressBookService">The address book service.</param>
        /// <param name="attachedEntitiesApiService">The attached entity api service.</param>
        /// <param name="logger">A logger.</param>
        public AttachedEntitiesService(
            ITimer updateTimer,
            IAddressBookService addressBookService,
            IAttachedEntitiesApiService attachedEntitiesApiService,
            ILogger<AttachedEntitiesService> logger)
        {
            _attachedEntitiesDictionary = new ConcurrentDictionary<Guid, ISet<Entity>>();

            _logger = logger;
            _addressBookService = addressBookService;
            _attachedEntityApiService = attachedEntitiesApiService;

            _updateTimer = updateTimer;
            _updateTimer.Interval = TimeSpan.FromMilliseconds(TIMER_INTERVAL_IN_MS);
            _updateTimer.OnIntervalElapsed += OnTimerElapsed;

            // The timer runs for the whole life of the service, whether or not anyone subscribes.
            _updateTimer.Start();

            FireAndForgetRefresh();
        }

        /// <inheritdoc />
        public async Task<IEnumerable<Guid>> GetAttachedDoors(int contactExtension)
        {
            // This waits for the address book's own fetch; an unknown extension gives an empty
            // result, not an error.
            var contact = await _addressBookService.GetContactAsync(contactExtension);
            if(contact is null)
            {
                _logger.LogDebug($"Unable to find any contact that has extension: {contactExtension}");
                return Enumerable.Empty<Guid>();
            }

            var doors = await GetAttachedEntities(contact.Id, EntityType.Door);
            return doors.Select(door => door.Id);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            try
            {
                _updateTimer.OnIntervalElapsed -= OnTimerElapsed;
                _updateTimer.Dispose();
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "An error occured while disposing AttachedEntitiesService");
            }
        }

        /// <summary>
        /// Get the attached entities of a given type for a given contact.
        /// </summary>
        private async Task<IEnumerable<Entity>> GetAttachedEntities(Guid contactId, EntityType entityType)
        {
            await FetchingIsCompletedAsync();

            if (_attachedEntitiesDictionary.TryGetValue(contactId, out var attachedEntities))
            {
                // A copy is returned, so later changes to the cached set are not seen by callers.
                return attachedEntities
                    .Where(attachedEntity => attachedEntity.Type == entityType)
                    .ToList();
            }

            return new List<Entity>();
        }

        private void FireAndForgetRefresh()
        {
            _attachedEntitiesBeingFetched = FetchAttachedEntitiesAsync();
            _attachedEntitiesBeingFetched.OnException(ex =>
            {
                _logger.LogError(ex, "An error occured while fetching attached entities");
            })
            .FireAndForget();
        }

        /// <summary>
        /// Fetch the attached entities dictionary from <see cref="IAttachedEntitiesApiService"/>.
        /// </summary>
        private async Task FetchAttachedEntitiesAsync()
        {
            var results = await _attachedEntityApiService.GetAttachedEntitiesAsync();
            // A failed call keeps the previous cache.
            if (!results.IsSuccessful)
            {
                return;
            }

            // Clear and refill are not atomic, so a reader that does not await the fetch can find
            // a contact missing in between.
            _attachedEntitiesDictionary.Clear();

            // TryAdd keeps the first entry when the result holds duplicate ids.
            results.Value.ForEach(item => _attachedEntitiesDictionary.TryAdd(item.Id, item.AttachedEntities));
        }

        /// <summary>
        /// Wait for the attached entities being fetched.
        /// </summary>
        private Task FetchingIsCompletedAsync() => _attachedEntitiesBeingFetched ?? Task.CompletedTask;

        /// <summary>
        /// On timer elapsed event.
        /// </summary>
        private void OnTimerElapsed(object? _, TimerElapsedEventArgs __) => FireAndForgetRefresh();
    }
}
