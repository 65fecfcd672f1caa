/*
 * Exercises incident documents and procedure steps. Two tests run against the shared
 * GeneralSession server through a freshly built IncidentApiService, and one runs against
 * ProceduresPageViewModel built on Recorder fakes. The first test takes a document through upload,
 * listing, download, replace and detach. The second answers the DoorForced procedure step by step
 * and checks that refused answers come back null. The third checks that the yes and no buttons
 * send their options by fixed id, not by list position. The session is one instance for the whole
 * class, so changes made on the server carry over between these tests.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Cache;
using Lantedor.Mobile.Core.Enums;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.MissionControl.Data;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Models.Commands;
using Lantedor.Mobile.MissionControl.Pages;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Services.Api;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Tests.General;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.MissionControl;

/// <summary>
/// Documents attached to an incident and its procedure run, through the module's API services
/// against the incident manager role of the Security Center stand-in.
/// </summary>
public sealed class IncidentDocumentsAndProcedureTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    /// <summary>
    /// Fixed ids of incidents the tests expect the session server to hold. DoorForced has a
    /// procedure; WarehouseMotion is used for documents.
    /// </summary>
    private static readonly Guid DoorForced = new("1c000000-0000-4000-8000-000000000001");
    private static readonly Guid WarehouseMotion = new("1c000000-0000-4000-8000-000000000002");

    /// <summary>
    /// A new factory on each call, with every feature flag reported off.
    /// </summary>
    private MissionControlQueryServiceFactory Factory() => new(session.Client, session, new NoFlags(), NullLoggerFactory.Instance);

    /// <summary>
    /// Each call builds its own services and InMemoryCache, so no cached data passes between tests
    /// through them.
    /// </summary>
    private IncidentApiService Api() => new(new IncidentStateService(Factory()), new AvailableFeaturesService(new InMemoryCache(), Factory()), Factory(),
        NullLogger<IncidentApiService>.Instance);

    [Fact]
    public async Task A_document_is_attached_listed_viewed_replaced_and_removed()
    {
        var api = Api();
        // The bytes begin with a JPEG start marker, but the test only compares them back byte for
        // byte.
        var picture = new byte[] { 0xFF, 0xD8, 0xFF, 0xE0, 1, 2, 3 };

        await api.UploadDocumentAsync(WarehouseMotion, new DocumentUpload { Name = "document1", Description = "Loading bay", Extension = ".jpg", File = picture, DocumentType = MediaType.Picture });
        // Assert.Single needs WarehouseMotion to have no other documents; the test detaches its
        // own at the end, leaving the incident as it found it.
        var document = Assert.Single(await api.GetDocumentsAsync(WarehouseMotion));
        // The drawer shows only documents whose type it knows and matches an upload by its full name.
        Assert.Equal(("document1.jpg", "Loading bay", MediaType.Picture, picture.Length), (document.Name, document.Description, document.FileType.GetDocumentType(), (int)document.Size));
        // Downloading by incident and document id returns exactly the uploaded bytes.
        Assert.Equal(picture, await api.GetDocumentAsync(WarehouseMotion, document.Id));

        var edited = new byte[] { 0xFF, 0xD8, 9, 9 };
        // The update is addressed by document id alone and replaces name, description and content
        // together.
        await api.UpdateDocumentAsync(document.Id, new DocumentUpload { Name = "dock", Description = "Dock", Extension = ".jpg", File = edited, DocumentType = MediaType.Picture });
        var replaced = Assert.Single(await api.GetDocumentsAsync(WarehouseMotion));
        // One replacement gives revision 2, and the listed name again gains the extension.
        Assert.Equal(("dock.jpg", "Dock", 2), (replaced.Name, replaced.Description, replaced.Revision));
        Assert.Equal(edited, await api.GetDocumentAsync(WarehouseMotion, document.Id));

        // Detach returns true while the document exists and false once it is gone, so a repeated
        // detach is reported rather than thrown.
        Assert.True(await api.DetachDocumentAsync(WarehouseMotion, document.Id));
        Assert.Empty(await api.GetDocumentsAsync(WarehouseMotion));
        Assert.False(await api.DetachDocumentAsync(WarehouseMotion, document.Id));
    }

    [Fact]
    public async Task The_procedure_follows_the_options_chosen_and_asks_for_a_comment_where_needed()
    {
        var api = Api();
        var incident = await api.GetIncident(DoorForced);
        // .Value requires DoorForced to carry both a procedure id and a revision; the call throws
        // if either is null.
        var procedure = await new IncidentProceduresService(Factory()).Get(incident.ProcedureId.Value, incident.ProcedureRevision.Value);
        var steps = procedure.Steps.ToList();
        Assert.Equal(steps[0].Id, incident.CurrentStepId);

        // Choosing "Intruder seen" on the first step leads to the second step.
        var intruderSeen = steps[0].Options.First(option => option.Name == "Intruder seen");
        var answered = await api.SendIncidentCommand(new AnswerProcedureStepCommand(DoorForced, ProcedureStepActionType.Complete, intruderSeen.Id, null));
        Assert.Equal(steps[1].Id, answered.CurrentStepId);

        // "Call the police" needs a comment and cannot be skipped.
        var done = steps[1].Options.Single().Id;
        // Both refused answers return null instead of an incident. The later accepted answer still
        // moves to step 3, so the refusals did not move the step.
        Assert.Null(await api.SendIncidentCommand(new AnswerProcedureStepCommand(DoorForced, ProcedureStepActionType.Complete, done, null)));
        Assert.Null(await api.SendIncidentCommand(new AnswerProcedureStepCommand(DoorForced, ProcedureStepActionType.Skip, Guid.Empty, null)));
        // The same option succeeds once a comment is supplied.
        answered = await api.SendIncidentCommand(new AnswerProcedureStepCommand(DoorForced, ProcedureStepActionType.Complete, done, "Police on the way"));
        Assert.Equal(steps[2].Id, answered.CurrentStepId);

        // The third step has a single option, and completing it moves the incident to the final
        // step id below.
        answered = await api.SendIncidentCommand(new AnswerProcedureStepCommand(DoorForced, ProcedureStepActionType.Complete, steps[2].Options.Single().Id, null));
        // The drawer shows a procedure resting on the final step as completed.
        Assert.Equal(Guid.Parse("8B4719CE-0FB9-4A8C-B1CE-7824D77A3C48"), answered.CurrentStepId);
    }

    [Fact]
    public async Task A_yes_no_step_sends_the_answer_pressed_whatever_order_the_server_lists_the_options_in()
    {
        // Random ids, since this test never reaches the server.
        var (incidentId, stepId, procedureId) = (Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid());
        // Only what the page reads matters here: the incident id, the current step and the
        // procedure id at revision 1.
        var incident = new IncidentItem(new Incident(incidentId, "Door forced", Guid.Empty, "", "7", Guid.Empty, Guid.Empty, null,
            DateTime.UtcNow, Guid.Empty, "", null, stepId, procedureId, 1, null, new List<Guid>(), new List<Guid>(), default));
        // Recorder.Create returns a proxy and a call log whose Answers supply return values by
        // member name; property getters are keyed as "get_" plus the name.
        var (provider, providerCalls) = Recorder.Create<IIncidentProvider>();
        var incidents = new ObservableRangeCollection<IncidentItem> { incident };
        providerCalls.Answers[nameof(IIncidentProvider.GetAsync)] = _ => Task.FromResult<IncidentItem?>(incident);
        providerCalls.Answers["get_Incidents"] = _ => incidents;
        // The server lists No before Yes.
        var step = new ProcedureStep(stepId, "Is the intruder still there?", "", new List<ProcedureStepOption>
            { new(ProcedureChoiceGuids.OptionNoId, "No"), new(ProcedureChoiceGuids.OptionYesId, "Yes") }, false, new List<string>(), false, true);
        var (procedures, procedureCalls) = Recorder.Create<IIncidentProceduresService>();
        procedureCalls.Answers[nameof(IIncidentProceduresService.Get)] = _ => Task.FromResult<Procedure?>(new Procedure(procedureId, 1, new[] { step }));
        var (api, apiCalls) = Recorder.Create<IMCIncidentApiService>();
        // Only the procedures, provider and api fakes have answers; the other dependencies are
        // bare proxies.
        var page = new ProceduresPageViewModel(Recorder.Create<INavigationService>().Proxy, procedures, provider, api,
            Recorder.Create<IPageDialogService>().Proxy, Recorder.Create<IUserIdentityClaimsService>().Proxy, Recorder.Create<IBrowserService>().Proxy,
            NullLogger<ProceduresPageViewModel>.Instance, Recorder.Create<IToastMessageService>().Proxy, Recorder.Create<IThreadService>().Proxy, new CommandBuilder());
        // Loading the incident and its procedure puts the page in yes/no mode for this two-option
        // step.
        await page.OnNavigatedTo(new ProceduresParameters(incidentId));
        Assert.Equal(ProcedureChoiceMode.YesNo, page.ProcedureChoiceMode);

        // No is pressed first, then Yes. The recorded commands must carry the No id and then the
        // Yes id, in press order, even though the server listed them the other way round.
        await page.NoChoiceCommand.ExecuteAsync();
        await page.YesChoiceCommand.ExecuteAsync();

        Assert.Equal(new[] { ProcedureChoiceGuids.OptionNoId, ProcedureChoiceGuids.OptionYesId },
            apiCalls.CallsTo(nameof(IMCIncidentApiService.SendIncidentCommand)).Select(args => ((AnswerProcedureStepCommand)args[0]).OptionId));
    }

    /// <summary>
    /// Feature flag service that reports every flag as off.
    /// </summary>
    private sealed class NoFlags : IFeatureFlagService
    {
        public bool IsFlagEnabled(FeatureFlag featureFlag) => false;
    }
}
