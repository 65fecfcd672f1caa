/*
 * Exercises the plate-read workflow without a server. A real ReadService over a real
 * ReadApiService talks to a recording role, which captures each REST request and answers with a
 * status and body the test can set, while a recording handler collects the failures the service
 * reports. View models get DispatchProxy stubs that return default values, and are driven through
 * their commands: the state dropdown popup, the read history refresh and the read editor. The edit
 * test passes the editor's result through the converter into the read service, then checks what
 * was sent.
 */
using System.Net;
using System.Reflection;
using Lantedor.Mobile.AlprImageManager.Components.Popups.SearchableDropdownPopup;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Converters;
using Lantedor.Mobile.AlprImageManager.Data.Exceptions;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.AlprImageManager.Pages.ViewModels;
using Lantedor.Mobile.AlprImageManager.Services.API;
using Lantedor.Mobile.AlprImageManager.Services.API.Implementation;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Exceptions.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.History.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Read;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Alpr;

/// <summary>
/// A plate read taken by the officer is accepted, discarded or edited through the read service,
/// which sends the plug-in role's read requests and reports failures instead of throwing.
/// </summary>
public sealed class ReadWorkflowTests
{
    /// <summary>
    /// Serves as both the query service and its factory, so Create returns this same instance and
    /// every request the read API builds lands in one Requests list, in call order.
    /// </summary>
    private sealed class RecordingRole : IRestQueryService, IScQueryServiceFactory
    {
        public List<(HttpVerbs Verb, string Path, string Body)> Requests { get; } = new();
        public HttpStatusCode Status { get; set; } = HttpStatusCode.OK;
        public string Answer { get; set; } = "";

        public IRestQueryService Create() => this;

        /// <summary>
        /// Status and Answer are read at each call, so a test can change them between calls; body
        /// stays null for requests sent without one, as the delete assertion expects.
        /// </summary>
        public Task<IRestResponse> BuildAndExecuteRequest(HttpVerbs verb, string relativePath, string body = null)
        {
            Requests.Add((verb, relativePath, body));
            return Task.FromResult<IRestResponse>(new RestResponse(Status, body: Answer));
        }
    }

    /// <summary>
    /// Collects the exceptions the read service reports instead of throwing, so a test can tell
    /// reported failures from ones only returned as false.
    /// </summary>
    private sealed class RecordingHandler : IApiExceptionHandler
    {
        public List<Exception> Handled { get; } = new();
        public void Handle(Exception exception) => Handled.Add(exception);
    }

    /// <summary>Answers every call with its type's default value.</summary>
    public class NullService : DispatchProxy
    {
        /// <summary>
        /// Value-type returns get Activator.CreateInstance; void and reference returns, Task
        /// included, give null, so awaiting a Task-returning member of such a stub would fail.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args) =>
            targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
    }

    private static T Null<T>() => DispatchProxy.Create<T, NullService>();

    /// <summary>
    /// Only the transport and the error handler are replaced; the API and response services are the
    /// real ones, and each call gives fresh recorders.
    /// </summary>
    private static (ReadService Service, RecordingRole Role, RecordingHandler Handler) CreateReadService()
    {
        var role = new RecordingRole();
        var handler = new RecordingHandler();
        var api = new ReadApiService(NullLogger<ReadApiService>.Instance, new ApiResponseService(NullLogger<ApiResponseService>.Instance), role);
        return (new ReadService(handler, api), role, handler);
    }

    /// <summary>
    /// The read id is fixed so request paths can be asserted exactly; there is no permit and no
    /// hotlist, and only the plate varies.
    /// </summary>
    private static ParkingInfo Read(string plate) =>
        new(new ReadInfo("7e4d0000-0000-4000-8000-000000000001", "officer", plate, "QC", DateTimeOffset.UtcNow, 45.5, -73.5, "", ""),
            new PermitInfo(false, "Zone A", ValidationStatus.NoPermit), new List<HotlistInfo>());

    [Fact]
    public async Task Accepting_and_discarding_send_the_read_requests_and_only_an_empty_ok_answer_succeeds()
    {
        var (service, role, handler) = CreateReadService();
        var read = Read("ABC123");

        Assert.True(await service.TryEnforceReadAsync(read));
        Assert.True(await service.TryDeleteReadAsync(read.ReadInfo.ReadId));
        Assert.Equal((HttpVerbs.Put, "v2/read/7e4d0000-0000-4000-8000-000000000001", "[]"), role.Requests[0]);
        Assert.Equal((HttpVerbs.Delete, "v2/read/7e4d0000-0000-4000-8000-000000000001", null), role.Requests[1]);

        // After two successes, an OK status with a non-empty body makes enforcing fail, and a
        // server error makes deleting fail. The handler staying empty shows these failures are
        // returned as false, not reported.
        role.Answer = "not enforced";
        Assert.False(await service.TryEnforceReadAsync(read));
        role.Status = HttpStatusCode.InternalServerError;
        role.Answer = "";
        Assert.False(await service.TryDeleteReadAsync(read.ReadInfo.ReadId));
        Assert.Empty(handler.Handled);
    }

    [Fact]
    public void A_history_row_not_yet_given_its_read_gets_no_icon()
    {
        // A null value must convert to null rather than throw.
        Assert.Null(new Lantedor.Mobile.AlprImageManager.Converters.PlateReadResultModelToResultIconConverter().Convert(null));
    }

    [Fact]
    public async Task A_state_picked_from_the_dropdown_stays_the_answer_when_the_popup_is_then_closed()
    {
        var popup = new SearchableDropdownPopupPageViewModel(Null<INavigationService>(), new CommandBuilder());
        var parameters = new SearchableDropdownPopupParameters("State", new List<object> { "QC", "ON" });
        await popup.InitializeAsync(parameters);

        // The task's result pairs true with the picked item, so closing afterwards does not
        // replace the pick with a cancellation.
        popup.SelectedItem = "ON";
        popup.ClosePopupCommand.Execute(null);

        Assert.Equal((true, (object)"ON"), await parameters.TaskCompletion.Task);
    }

    [Fact]
    public async Task Pulling_the_history_to_refresh_with_no_search_shows_the_reads_taken_since()
    {
        var (history, calls) = Recorder.Create<IHistoryService>();
        var reads = new List<ParkingInfo> { Read("ABC123") };
        // Each call answers with a copy of reads, so the read added after navigation is seen only
        // through the refresh.
        calls.Answers[nameof(IHistoryService.TryGetReadHistoryAsync)] = _ => Task.FromResult<(bool, IList<ParkingInfo>)>((true, reads.ToList()));
        var readConverter = new ReadInfoDataToModelConverter(Null<ITimeFormatService>(), NullLogger<ReadInfoDataToModelConverter>.Instance);
        var page = new ReadHistoryPageViewModel(history, NullLogger<ReadHistoryPageViewModel>.Instance, Null<INavigationService>(),
            new ParkingInfoDataToModelConverter(readConverter, NullLogger<ParkingInfoDataToModelConverter>.Instance), new CommandBuilder());
        await page.OnNavigatedTo(null);

        reads.Add(Read("XYZ789"));
        // Cast to IAsyncCommand so the test awaits the refresh to its end before reading the list.
        await ((IAsyncCommand)page.RefreshReadsCommand).ExecuteAsync();

        Assert.Equal(new[] { "ABC123", "XYZ789" }, page.FilteredReadModels.Select(model => model.ReadInfo.PlateNumber));
    }

    [Fact]
    public async Task An_edited_read_is_sent_with_its_original_values_and_a_refused_update_is_reported()
    {
        var readConverter = new ReadInfoDataToModelConverter(Null<ITimeFormatService>(), NullLogger<ReadInfoDataToModelConverter>.Instance);
        var parkingConverter = new ParkingInfoDataToModelConverter(readConverter, NullLogger<ParkingInfoDataToModelConverter>.Instance);
        var model = parkingConverter.FromData(Read("ABC123"));
        var editor = new EditReadPageViewModel(Null<INavigationService>(), Null<IResourcesProviderService>(), NullLogger<EditReadPageViewModel>.Instance, new CommandBuilder());
        var parameters = new EditReadNavigationParameters(model);
        await editor.InitializeAsync(parameters);

        // Setting the plate back to its original leaves nothing to save, so the command stays
        // disabled; only a real difference enables it.
        editor.CurrentPlateNumber = "ABC124";
        editor.CurrentPlateNumber = "ABC123";
        Assert.False(editor.SaveChangesCommand.CanExecute(null));
        editor.CurrentPlateNumber = "ABC124";
        Assert.True(editor.SaveChangesCommand.CanExecute(null));
        editor.SaveChangesCommand.Execute(null);
        var edited = await parameters.TaskCompletion.Task;

        // What the capture page sends: the read with the new plate and the values it had before.
        var changes = readConverter.ToData(model.ReadInfo).CopyWith(edited.ReadInfo.PlateNumber, edited.ReadInfo.PlateState, originalValues: edited.ReadInfo.EditedFields);
        var (service, role, handler) = CreateReadService();
        // The server's answer is the updated read, which the service parses into the ParkingInfo
        // it returns.
        role.Answer = System.Text.Json.JsonSerializer.Serialize(Read("ABC124"));

        var (updated, parkingInfo) = await service.TryUpdateReadAsync(changes);

        Assert.True(updated);
        Assert.Equal("ABC124", parkingInfo.ReadInfo.PlateNumber);
        // The body carries the new plate, while converting it back shows the replaced plate under
        // EditedFields, so the original values travel with the update.
        var sent = System.Text.Json.JsonSerializer.Deserialize<ReadInfo>(role.Requests.Single().Body);
        Assert.Equal(HttpVerbs.Post, role.Requests.Single().Verb);
        Assert.Equal("ABC124", sent.PlateNumber);
        Assert.Equal("ABC123", readConverter.FromData(sent).EditedFields["PlateNumber"]);

        // A refused update returns (false, null) and, unlike the enforce and delete failures,
        // reaches the handler as an ApiResultException holding the status code.
        role.Status = HttpStatusCode.BadRequest;
        Assert.Equal((false, null), await service.TryUpdateReadAsync(changes));
        Assert.Equal(HttpStatusCode.BadRequest, Assert.IsType<ApiResultException>(Assert.Single(handler.Handled)).StatusCode);
    }
}
