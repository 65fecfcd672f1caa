using Lantedor.Mobile.General.Components.Widgets.User.ViewModels;
using Lantedor.Mobile.General.ExternalActions;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.General;

/// <summary>
/// Messages against the stand-in: the user widget of a mobile application sends a message to the
/// user signed in on it.
/// </summary>
public sealed class MessageTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    private static readonly Guid GuardPhone = Guid.Parse("5c000000-0000-4000-8000-0000000000a2");

    [Fact]
    public async Task The_user_widget_sends_a_message_to_the_user_of_a_phone()
    {
        var widget = new UserWidgetViewModel(session.Client, session.Claims, null, session, session, null, NullLogger<UserWidgetViewModel>.Instance, session.Commands);
        // The map hands the widget the phone as its cache knows it.
        await widget.SetManagedItem(await widget.EntityCache.GetEntityAsync<IMobileApplicationEntity>(GuardPhone), null);
        Assert.Equal("guard", widget.Header);
        Assert.True(widget.QuickSendAvailable);

        session.Toasts.Clear();
        widget.Message = "Check the warehouse door";
        widget.SendCommand.Execute();
        for (var i = 0; i < 50 && session.Toasts.Count == 0; i++) await Task.Delay(100);
        Assert.Equal([ResourcesProvider.GetString("STR_MESSAGE_SENT")], session.Toasts);
        Assert.Empty(widget.Message);
    }
}

/// <summary>
/// Hot actions against the stand-in: the side menu's hot actions list the user's own, and the one picked
/// runs on the server.
/// </summary>
public sealed class HotActionTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    [Fact]
    public async Task The_picked_hot_action_runs()
    {
        var action = new HotActionsExternalAction(session.Client, session.Claims, session, session, null, NullLogger<HotActionsExternalAction>.Instance, session.Commands);
        session.Toasts.Clear();
        await action.Command.ExecuteAsync(new SideMenuContext());
        // The toast names the action run.
        Assert.Equal(["Unlock the front door executed"], session.Toasts);
        var door = await session.Client.GetEntityAsync<IDoorEntity>(Guid.Parse("d0000000-0000-4000-8000-000000000001"), "IsLocked");
        Assert.False(door.IsLocked);
    }
}
