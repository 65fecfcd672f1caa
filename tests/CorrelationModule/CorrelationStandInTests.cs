/*
 * Runs the mobile correlation services on one shared signed-in session, which xUnit's class
 * fixture builds once for all tests in the class. ReadyService polls a newly built correlation
 * service until it reports ready, and the tests then assert on the source ids, names and entity
 * ids that the session's server returns. NoEvents supplies an event service that yields no cached
 * events and keeps no handlers.
 */
using Lantedor.Client;
using Lantedor.Mobile.Correlation.Pages.ViewModels;
using Lantedor.Mobile.Correlation.Services;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Operations;
using Lantedor.Tests.General;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.CorrelationModule;

/// <summary>
/// The correlation module's services against the Security Center stand-in (no map: the map
/// service stays out, as it does without the maps licence): datums, their summary and related
/// data, an incident created at a location and an automation triggered.
/// </summary>
public sealed class CorrelationStandInTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    private static readonly GeoCoordinate FrontDoor = new(45.5017, -73.5673);

    private async Task<CorrelationService> ReadyService()
    {
        // A new correlation service per call, fed by an event service that never raises or returns
        // anything.
        var service = new CorrelationService(session.Client, new NoEvents(), null, session, Reports());
        // Polls up to 100 times at 100 ms, about ten seconds, and stops as soon as the service is
        // ready. The assert fails if it never becomes ready.
        for (var i = 0; i < 100 && !service.IsReady; i++) await Task.Delay(100);
        Assert.True(service.IsReady);
        return service;
    }

    /// <summary>
    /// Builds a new report service on each call, with a null container argument.
    /// </summary>
    private ReportResultsService Reports() => new(session.Client, null, NullLogger<ReportResultsService>.Instance);

    [Fact]
    public async Task Datums_are_summed_up_and_their_related_data_found_around_them()
    {
        var correlation = await ReadyService();

        // The cleared gunshot is left out of the datums shown.
        Assert.Equal(["gs-1", "pb-1", "pb-2"], correlation.ActiveDatums.Select(d => d.Datum.SourceId).Order());
        // Queries by key to get the full datum behind the displayed gs-1. Single also asserts that
        // exactly one comes back.
        var gunshot = (await correlation.QueryAsync([new DatumKey(correlation.ActiveDatums.First(d => d.Datum.SourceId == "gs-1").Datum)])).Single();
        var formatting = new DatumFormattingService(session.Client, correlation, null, Reports());
        var (title, description) = formatting.GetDetails(gunshot);
        // Both values are cast to string before comparing, so the pair check does not depend on
        // their static types.
        Assert.Equal(("Shots fired", "Front door"), ((string)title.Value, (string)description.Value));
        var view = await formatting.GetViewForDatumAsync(gunshot);
        Assert.Contains(view.Values, field => field.Header == "Rounds" && (string)field.Value == "3");

        // Related data: within the correlation radius of the datum, by type; the far panic button is not.
        var details = new DatumDetailsPageViewModel(null, correlation, formatting, NullLogger<DatumDetailsPageViewModel>.Instance, session.Commands);
        await details.FindRelatedDataAsync(gunshot);
        // Related data arrive grouped by type name. The groups are flattened to (name, source id)
        // pairs and sorted, so neither group order nor datum order matters.
        Assert.Equal([("Gunshot", "gs-2"), ("Panic button", "pb-1")], details.Values.SelectMany(v => v.Datums.Select(d => (v.Name, d.SourceId))).Order());

        // Searching by text finds datums wherever they are.
        Assert.Equal(["pb-2"], (await correlation.QueryAsync(FrontDoor, "warehouse")).Select(d => d.SourceId));
    }

    [Fact]
    public async Task An_incident_is_created_at_a_location_and_pictures_attached_to_it()
    {
        var incidents = new IncidentService(session.Client, null, null, await ReadyService(), NullLogger<IncidentService>.Instance);

        // No attachments and no cameras, so only the incident itself is created.
        var id = await incidents.CreateIncident(FrontDoor, "Shots fired at the front door", "Three rounds heard", DateTime.UtcNow, [], includeCameras: false);

        Assert.NotEqual(Guid.Empty, id);
        // The lambda opens a new in-memory stream each time the image is read.
        var picture = ImageSource.FromStream(() => new MemoryStream([0x89, 0x50, 0x4E, 0x47]));
        Assert.True(await incidents.UploadAttachments(id, [picture]));
        // An unknown incident id gives false rather than throwing.
        Assert.False(await incidents.UploadAttachments(Guid.NewGuid(), [picture]));
        // An empty title and description give Guid.Empty instead of an exception.
        Assert.Equal(Guid.Empty, await incidents.CreateIncident(FrontDoor, "", "", DateTime.UtcNow, [], includeCameras: false));
    }

    [Fact]
    public async Task Triggering_an_automation_runs_its_actions()
    {
        // A fixed entity id that the session's server recognises as an output device.
        var siren = new Guid("1e000000-0000-4000-8000-000000000001");

        await new BuildActionTask(session.Client).BuildExecuteActionPlan(new Guid("ac7a0000-0000-4000-8000-000000000001"), true);

        // Only the OutputState field is requested, and it reads "Active" once the automation's
        // actions have run.
        Assert.Equal("Active", (await session.Client.GetEntityAsync<IOutputDeviceEntity>(siren, "OutputState")).OutputState);
        // An unknown automation id fails with some exception, whatever its type.
        await Assert.ThrowsAnyAsync<Exception>(() => new BuildActionTask(session.Client).BuildExecuteActionPlan(Guid.NewGuid(), true));
    }

    private sealed class NoEvents : IEventService
    {
        /// <summary>
        /// The empty accessors drop every handler, so this event can never reach a subscriber.
        /// </summary>
        public event EventHandler<PreprocessEventArgs> Preprocess { add { } remove { } }

        public Task<IEnumerable<EventBase>> QueryCacheAsync(Func<EventBase, bool> predicate) => Task.FromResult(Enumerable.Empty<EventBase>());

        public void Dispose()
        {
        }
    }
}
