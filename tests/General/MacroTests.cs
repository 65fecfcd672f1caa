using Lantedor.Mobile.General.Components.Widgets.ViewModels;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.General;

/// <summary>
/// Macros against the stand-in: the macro widget runs its macro, whose steps lock the doors.
/// </summary>
public sealed class MacroTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    private static readonly Guid LockAllDoors = Guid.Parse("3ac00000-0000-4000-8000-000000000001");

    [Fact]
    public async Task The_macro_widget_runs_its_macro()
    {
        var widget = new MacroWidgetViewModel(session.Client, session, null, session.Claims, session, NullLogger<MacroWidgetViewModel>.Instance, session.Commands);
        await widget.SetManagedItem(await session.Client.GetEntityAsync<IMacroEntity>(LockAllDoors), null);
        Assert.True(widget.CanRunMacro);

        // The session's toast list is shared by every test class that uses the fixture, so it is
        // cleared just before the run.
        session.Toasts.Clear();
        await widget.RunMacroCommand.ExecuteAsync();
        Assert.Equal([string.Format(ResourcesProvider.GetString("STR_MESSAGE_MACRO_STARTED"), "Lock all doors")], session.Toasts);
    }
}
