using System.Reflection;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.General.Components.Notifications;
using Lantedor.Mobile.Core.Notifications;
using Lantedor.Mobile.Core.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Tests.General;
using Lantedor.Tests.SignIn;
using Lantedor.Workspace;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;

namespace Lantedor.Tests.Application;

/// <summary>
/// The inbox against the stand-in: a message sent to the signed-in user lands in the user's inbox,
/// unread; reading it and deleting it are kept by the server.
/// </summary>
public sealed class InboxTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    private static readonly Guid Admin = Guid.Parse("e5e70000-0000-4000-8000-000000000001");

    [Fact]
    public async Task A_message_sent_to_the_user_is_listed_in_the_inbox_then_read_and_deleted()
    {
        var workspace = DispatchProxy.Create<IWorkspace, SessionJobsTests.Phone>();
        ((SessionJobsTests.Phone)workspace).Answer = new ComponentCollection { new SendMessageEnvelopeBuilder() };
        var builder = new EnvelopeBuilderService(session.Client, workspace, session, null, session.Commands, NullLogger<EnvelopeBuilderService>.Instance);
        var mailbox = new MailboxService(session.Client, session, workspace, builder, session.Client.PushNotificationManager,
            DispatchProxy.Create<IBadgeService, SessionJobsTests.Phone>(), NullLogger<MailboxService>.Instance);

        var user = (IPrivilegedEntity)await session.Client.GetEntityAsync<IEntity>(Admin);
        await user.SendMessageAsync("Gate 3 needs a check", null);
        await mailbox.RefreshMailboxAsync();
        // Beside the seeded welcome message.
        var envelope = Assert.Single(mailbox.GetEnvelopes(), waiting => waiting.SummaryMessage == "Gate 3 needs a check");
        Assert.IsType<SendMessageEnvelope>(envelope);
        Assert.False(envelope.IsRead);
        Assert.Equal(2u, mailbox.UnreadCount);

        envelope.IsRead = true;
        for (var i = 0; i < 40 && mailbox.UnreadCount != 1; i++)
        {
            await Task.Delay(250);
            await mailbox.RefreshMailboxAsync();
        }

        envelope = Assert.Single(mailbox.GetEnvelopes(), waiting => waiting.SummaryMessage == "Gate 3 needs a check");
        Assert.True(envelope.IsRead);
        Assert.Equal(1u, mailbox.UnreadCount);

        await mailbox.DestroyAsync(envelope);
        await mailbox.RefreshMailboxAsync();
        Assert.Equal("Stand-in server ready", Assert.Single(mailbox.GetEnvelopes()).SummaryMessage);
    }

    [Fact]
    public void A_push_message_is_built_for_a_notification_without_payload()
    {
        var notification = new Notification { Title = "Gate 3", Message = "Needs a check" };

        var android = JObject.Parse(DeviceNotificationHelpers.GetAndroidNotification(notification, 1));
        JObject.Parse(DeviceNotificationHelpers.GetiOsNotification(notification, 1));

        Assert.Equal("", (string)android["data"]![DeviceNotificationHelpers.PayloadKey]);
        Assert.Null(DeviceNotificationHelpers.GetVoIPCustomProperties(notification)[DeviceNotificationHelpers.PayloadKey]);
    }
}

/// <summary>
/// The inbox while the app runs: a message and an alarm for the signed-in user come on the client's
/// event channel and are filed in the inbox, each once, without a refresh.
/// </summary>
public sealed class LiveInboxTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    [Fact]
    public async Task A_message_and_an_alarm_for_the_user_reach_the_inbox_without_a_refresh()
    {
        var workspace = DispatchProxy.Create<IWorkspace, SessionJobsTests.Phone>();
        ((SessionJobsTests.Phone)workspace).Answer = new ComponentCollection { new SendMessageEnvelopeBuilder(), new AlarmTriggeredEnvelopeBuilder() };
        var builder = new EnvelopeBuilderService(session.Client, workspace, session, null, session.Commands, NullLogger<EnvelopeBuilderService>.Instance);
        var mailbox = new MailboxService(session.Client, session, workspace, builder, session.Client.PushNotificationManager,
            DispatchProxy.Create<IBadgeService, SessionJobsTests.Phone>(), NullLogger<MailboxService>.Instance);
        _ = new NotificationService(DispatchProxy.Create<ILocalNotificationService, SessionJobsTests.Phone>(), session.Client, null, session, null, workspace,
            session, session.Threads, builder, mailbox, null, NullLogger<NotificationService>.Instance);

        var user = (IPrivilegedEntity)await session.Client.GetEntityAsync<IEntity>(Guid.Parse("e5e70000-0000-4000-8000-000000000001"));
        await user.SendMessageAsync("Gate 3 needs a check", null);
        await AlarmPages.TriggerAsync(session, AlarmPages.ForcedDoor);
        // The unread count is written once each filing is over; the list is read only then, as it is
        // filed from the event channel's thread.
        await SettingsAndDiagnosticsTests.WaitUntil(() => mailbox.UnreadCount == 2);
        Assert.Equal(["Forced door alarm", "Gate 3 needs a check"], mailbox.GetEnvelopes().Select(envelope => envelope.SummaryMessage).Order());
    }
}

/// <summary>
/// The inbox as a new user reaches it: the messages waiting in the user's mailbox, the seeded welcome
/// among them, are listed on the inbox page that the side menu opens.
/// </summary>
[Collection(Lantedor.Tests.Start.AppStartCollection.Name)]
public sealed class InboxPageTests(Lantedor.Tests.Server.StandInServer server) : IClassFixture<Lantedor.Tests.Server.StandInServer>
{
    [Fact]
    public async Task The_side_menu_opens_the_inbox_with_the_waiting_messages()
    {
        using var http = new HttpClient();
        http.DefaultRequestHeaders.Authorization = new("Basic", Convert.ToBase64String("guard:Guard123"u8.ToArray()));
        var sent = await http.PostAsync($"{server.Address}/v2/Entities/e5e70000-0000-4000-8000-000000000001/SendMessage",
            new StringContent("{\"Message\":\"Gate 3 needs a check\"}", System.Text.Encoding.UTF8, "application/json"));
        sent.EnsureSuccessStatusCode();

        var transcript = Lantedor.Tests.Controls.DrawerWidgetTests.RunApp([
            .. Lantedor.Tests.Controls.DrawerWidgetTests.SignInAsAdministrator(server.Address),
            "wait 20 Favorites", "menu", "tap Inbox", "wait 10 Gate 3", "show", "quit"]);

        var inbox = transcript[transcript.LastIndexOf("> show", StringComparison.Ordinal)..];
        Assert.Contains("(InboxPage", inbox);
        Assert.Contains("Message | Gate 3 needs a check", inbox);
        Assert.Contains("Welcome | Stand-in server ready", inbox);
    }
}
