/*
 * Tests the plate report page by building its view model over Recorder proxies, whose Answers
 * entries, keyed by member name, supply return values. The stored plate filter and the role's
 * result limit come from those answers, and each query that the page sends to the results service
 * is added to a list. Refreshing the page sends one query and fills Results from the answer. Reads
 * builds an answer with reads at given ages by setting the read list through reflection, and the
 * last test checks that a live LPR read event exposes its location.
 */
using System.Reflection;
using Lantedor.Mobile.AutoVu;
using Lantedor.Mobile.AutoVu.Common;
using Lantedor.Mobile.AutoVu.Data;
using Lantedor.Mobile.AutoVu.Pages;
using Lantedor.Mobile.AutoVu.Pages.ViewModels;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Reports;
using Lantedor.Workspace.Reports;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.AutoVu;

/// <summary>
/// The plate report: the query built from the plate filter (plates split on ';' and ',', partial
/// match unless a '*' is typed, units, hit types) and the results shown under the role's limit.
/// </summary>
public class PlateReportTests
{
    /// <summary>
    /// Bundles the page with the queries it sent and the results-service recorder, so a test can
    /// swap that service's answer.
    /// </summary>
    private sealed record Report(PlateReportPageViewModel ViewModel, List<BaseReport> Sent, Recorder Results);

    private static Report Open(PlateFilter filter, int limit)
    {
        var (client, clientCalls) = Recorder.Create<IWorkspaceSecurityCenterClient>();
        // Answers the logged-on getter with true, so the page sees a signed-in client.
        clientCalls.Answers["get_IsLoggedOn"] = _ => true;
        var (session, sessionCalls) = Recorder.Create<ISessionData>();
        // Load gets the test's filter when its second argument is a PlateFilter; for any other
        // argument it returns that argument unchanged.
        sessionCalls.Answers[nameof(ISessionData.Load)] = args => args[1] is PlateFilter ? filter : args[1];
        var (settings, settingsCalls) = Recorder.Create<IRoleAdvancedSettingsService>();
        // Assigning to args[1] fills the out value with the limit, and `is int` is then always
        // true, so TryGetValue reports success with that limit.
        settingsCalls.Answers[nameof(IRoleAdvancedSettingsService.TryGetValue)] = args => (args[1] = limit) is int;
        var (results, resultsCalls) = Recorder.Create<IReportResultsService>();
        var sent = new List<BaseReport>();
        // The default answer records the query and returns a null result.
        resultsCalls.Answers[nameof(IReportResultsService.GetReportResults)] = args => { sent.Add((BaseReport)args[0]); return Task.FromResult<MobileLprReadReportResult>(null); };

        var viewModel = new PlateReportPageViewModel(client, Recorder.Create<INavigationService>().Proxy, Recorder.Create<IToastMessageService>().Proxy, session, settings,
            NullLogger<PlateReportPageViewModel>.Instance, new CommandBuilder(), results);
        // Blocks on initialization, because the helper is synchronous.
        viewModel.InitializeAsync(null).Wait();
        return new Report(viewModel, sent, resultsCalls);
    }

    private static MobileLprReadReportResult Reads(params (string Plate, int MinutesAgo)[] reads)
    {
        var result = new MobileLprReadReportResult();
        // Sets the Reads property declared on LprReadReportResult through reflection; each read
        // gets the same time, MinutesAgo before now, in local and UTC fields.
        typeof(LprReadReportResult).GetProperty(nameof(LprReadReportResult.Reads)).SetValue(result, reads.Select(read =>
        {
            var time = DateTime.UtcNow.AddMinutes(-read.MinutesAgo);
            return (IRead)new LprReadReportResult.Read { Plate = read.Plate, Timestamp = time, TimestampUtc = time };
        }).ToList());
        return result;
    }

    [Fact]
    public async Task A_read_report_asks_for_each_typed_plate_and_shows_the_newest_under_the_limit()
    {
        // The filter "ABC123;XYZ9,,QR" splits on both ';' and ','; the empty piece between the two
        // commas is dropped, leaving three plates.
        var report = Open(new PlateFilter { PlateReportType = PlateReportType.Read, QueriedPlate = "ABC123;XYZ9,,QR", SelectedLprUnits = null }, 3);
        // With a limit of 3, four reads come back; the three newest (1, 10 and 20 minutes old) are
        // shown, OLD1 is dropped and TooManyResults is set.
        var answer = Reads(("OLD1", 30), ("NEW1", 1), ("MID1", 10), ("MID2", 20));
        // The lambda reads the variable answer when it runs, so reassigning it further down
        // changes what the next refresh gets.
        report.Results.Answers[nameof(IReportResultsService.GetReportResults)] = args => { report.Sent.Add((BaseReport)args[0]); return Task.FromResult(answer); };

        await report.ViewModel.RefreshCommand.ExecuteAsync();

        var sent = Assert.IsType<ReadReport>(Assert.Single(report.Sent));
        Assert.Equal(["ABC123", "XYZ9", "QR"], sent.Plates);
        Assert.True(sent.PartialMatchPlates);
        // With no units selected, the query goes to the system configuration GUID.
        Assert.Equal([Guids.SystemConfiguration], sent.Units);
        // The query asks for one more result than the limit, here 3 + 1 = 4, so the page can tell
        // that results were cut.
        Assert.Equal(4, sent.MaxResultsCount);
        Assert.Equal(["NEW1", "MID1", "MID2"], report.ViewModel.Results.Cast<PlateResultItem>().Select(item => item.Plate));
        Assert.True(report.ViewModel.TooManyResults);

        // Fewer reads than the limit fit; a failed query empties the list.
        answer = Reads(("ONE1", 5));
        await report.ViewModel.RefreshCommand.ExecuteAsync();
        Assert.Single(report.ViewModel.Results);
        Assert.False(report.ViewModel.TooManyResults);
        // A query that throws empties the list and resets the count to 0.
        report.Results.Answers[nameof(IReportResultsService.GetReportResults)] = _ => throw new HttpRequestException("down");
        await report.ViewModel.RefreshCommand.ExecuteAsync();
        Assert.Empty(report.ViewModel.Results);
        Assert.Equal(0, report.ViewModel.ResultsCount);
    }

    [Fact]
    public async Task A_hit_report_with_a_wildcard_matches_exactly_and_keeps_the_chosen_units_and_hit_types()
    {
        var unit = Guid.NewGuid();
        // With a limit of 100 the query asks for 101 results; because "AB*" contains a '*', plates
        // are sent exactly as typed and partial match is off.
        var report = Open(new PlateFilter { PlateReportType = PlateReportType.Hit, QueriedPlate = "AB*,CD1", SelectedLprUnits = new HashSet<Guid> { unit } }, 100);

        await report.ViewModel.RefreshCommand.ExecuteAsync();

        var sent = Assert.IsType<HitReport>(Assert.Single(report.Sent));
        Assert.Equal(["AB*", "CD1"], sent.Plates);
        Assert.False(sent.PartialMatchPlates);
        Assert.Equal([unit], sent.Units);
        // Both sides are sorted, so only the set of hit types counts, not their order.
        Assert.Equal(new[] { "Hotlist", "Overtime", "Permit", "SharedPermit" }.Order(), sent.HitTypes.Order());
        Assert.Empty(sent.HitRules);
        Assert.Equal(101, sent.MaxResultsCount);
        // The default null answer leaves the results empty.
        Assert.Empty(report.ViewModel.Results);
    }

    [Fact]
    public void A_live_read_shows_the_place_it_was_taken_at()
    {
        // Registers NullLogger for every ILogger<> on a static registry that is shared by the
        // whole test run.
        InstanceResolver.ContainerRegistry.Register(typeof(Microsoft.Extensions.Logging.ILogger<>), typeof(NullLogger<>));
        var read = new LprReadEvent();
        read.InitializeAllFields();
        var data = read.ToJson();
        // A Location object is added to the event's JSON and loaded back, so the read carries an
        // address and coordinates.
        data["Location"] = new Newtonsoft.Json.Linq.JObject { ["Address"] = "1 Main St", ["Altitude"] = 0.0, ["Latitude"] = 45.5, ["Longitude"] = -73.5 };
        read.LoadFields(data);

        var plate = new PlateRead(read);

        Assert.Equal("1 Main St", plate.Address);
        Assert.Equal(45.5, plate.Location.Latitude);
    }
}
