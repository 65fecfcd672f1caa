/*
 * Tracks how many incidents in the New state the current user receives, and exposes that number as
 * a page item count that raises ItemCountChanged when it changes. The count is refreshed once at
 * construction if the client is already logged on, on each Connected event, and on each incident
 * created, recipient-altered or state-changed event. Every refresh asks the server for the total
 * rather than adjusting the count locally. Dispose detaches the Connected handler and the event
 * subscription.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Exceptions;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Workspace.Pages;
using Lantedor.Sdk.Rest.Client.Client;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.MissionControl.Services.Api
{
    internal sealed class IncidentCountApiService : IPageItemCountProvider, IIncidentCountApiService, IDisposable
    {
        private readonly IIncidentEventsReceiver _incidentEventsReceiver;
        private readonly IMissionControlQueryService _query;
        private readonly IDisposable? _incidentEventObserver;
        private readonly ILogger _logger;
        private readonly IWorkspaceSecurityCenterClient _scClient;
        private const string V2Endpoint = "v2/Incidents";
        /// <summary>
        /// limit=1 keeps the response small, since only TotalResultsCount is read and the returned
        /// incident is ignored.
        /// </summary>
        private readonly string _url = $"{V2Endpoint}?stateIds={StateGuids.New}&offset=0&limit=1&isRecipient=True";
        private int _itemCount;

        public event EventHandler<ItemCountChangedArgs>? ItemCountChanged;

        public int ItemCount {
            get => _itemCount;
            // The event fires only on an actual change, so repeated refreshes that return the same
            // total stay quiet.
            private set
            {
                if (_itemCount != value )
                {
                    _itemCount = value;
                    ItemCountChanged?.Invoke(this, new ItemCountChangedArgs(_itemCount));
                }
            }
        }

        public IncidentCountApiService(
            IWorkspaceSecurityCenterClient scClient,
            IIncidentEventsReceiver incidentEventsReceiver,
            IMissionControlQueryServiceFactory queryServiceFactory,
            ILogger<IncidentCountApiService> logger)
        {
            _logger = logger;
            _query = queryServiceFactory.CreateService(_logger);
            _scClient = scClient;

            if (_scClient.IsLoggedOn)
            {
                // The first refresh runs in the background so that construction does not wait on
                // the network.
                _ = Task.Run(SetCount);
            }

            _scClient.Connected += OnConnected;

            _incidentEventsReceiver = incidentEventsReceiver;

            if (_incidentEventsReceiver != null)
            {
                _incidentEventObserver = Observable
                .FromEventPattern<EventHandler<IncidentEvent>?, IncidentEvent>(
                    incidentEventHandler => _incidentEventsReceiver.IncidentEventReceived += incidentEventHandler,
                    incidentEventHandler => _incidentEventsReceiver.IncidentEventReceived -= incidentEventHandler)
                .Select(args => args.EventArgs)
                .Where(incidentEvent => incidentEvent is IncidentCreatedEvent or RecipientAlteredEvent or StateChangedEvent)
                .Subscribe(_ => SetCount().OnException(e => _logger.LogError(e, "An exception has occurred while setting incidentCount")).FireAndForget());
            }
        }

        private void OnConnected(object? sender, ConnectedEventArgs connectedEventArgs)
        {
            SetCount().OnException(e => _logger.LogError(e, "An exception has occurred while setting incidentCount")).FireAndForget();
        }
        private async Task SetCount()
        {
            try
            {
                var response = await _query.SendRequestAsync("GET", _url, null, isSilent: true);
                var incidentsResults = response?.Body != null
                    ? _query.DeserializeObject<ListResult<Incident>>(response.Body)
                    : null;
                // A missing response or body sets the count to 0.
                ItemCount = incidentsResults?.TotalResultsCount ?? 0;
            }
            catch (MCLicenseExceededException e)
            {
                _logger.LogError(e, "Unable to update incident count in the side menu");
            }
        }
        public void Dispose()
        {
            _scClient.Connected -= OnConnected;
            _incidentEventObserver?.Dispose();
        }
    }
}
