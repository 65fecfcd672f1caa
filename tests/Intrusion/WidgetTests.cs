using Lantedor.Mobile.Client;
using Lantedor.Mobile.Interfaces.Data;
using Microsoft.Maui.Dispatching;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets.ViewModel;
using Lantedor.Mobile.IntrusionDetection.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Tests.General;
using Lantedor.Workspace.Components.Widgets;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.SecurityCenterClient;
using Lantedor.Workspace.RestWrappers.Enumerations;
using Lantedor.Workspace.Services.SignIn;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Intrusion;

/// <summary>
/// The intrusion widgets signed in to the Security Center stand-in: the actions each offers for the
/// state of its entity, sent to the stand-in, and the state they then show.
/// </summary>
public sealed class WidgetTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    private static readonly Guid Office = new("1a000000-0000-4000-8000-000000000001");
    private static readonly Guid Warehouse = new("1a000000-0000-4000-8000-000000000002");
    private static readonly Guid Window = new("1d000000-0000-4000-8000-000000000002");
    private static readonly Guid Siren = new("1e000000-0000-4000-8000-000000000001");
    /// <summary>
    /// The privilege id looked for among those granted at sign-in.
    /// </summary>
    private static readonly Guid ViewCameras = new("{7902233c-5e84-4de1-ae6e-7803ddf42384}");

    static WidgetTests()
    {
        // The area widget rebuilds its actions on the main thread; here the calling thread stands for it.
        if (Dispatcher.GetForCurrentThread() == null) DispatcherProvider.SetCurrent(new MainThread());
    }

    private IntrusionEntityStateChangeNotifier Notifier()
    {
        // The same filter instance goes to the wrapper and to the notifier, so both work from one
        // filter.
        var filter = new IntrusionEntityFilter();
        return new IntrusionEntityStateChangeNotifier(session.Client, new IntrusionEntityWrapper(filter), filter);
    }

    private static async Task Until(Func<bool> condition, string what)
    {
        // Polls up to 100 times at 50 ms, about five seconds in all, then asserts once more so a
        // condition that never held fails with the given message.
        for (var i = 0; i < 100 && !condition(); i++) await Task.Delay(50);
        Assert.True(condition(), what);
    }

    [Fact]
    public async Task An_armed_area_offers_disarm_and_once_disarmed_offers_arm()
    {
        var widget = new IntrusionAreaWidgetViewModel(session.Client, null, session, session, null, null, Notifier(),
            NullLogger<IntrusionAreaWidgetViewModel>.Instance, session.Commands);
        await widget.SetManagedItem(await session.Client.GetEntityAsync<IIntrusionAreaEntity>(Warehouse), null);

        Assert.Equal(ArmingStateId.MasterArmed, widget.ArmingStateId);
        // Disarm may be the primary action or one of the secondary ones, so both are searched.
        Assert.Contains(widget.DisarmAreaCommand, widget.SecondaryActions.Append(widget.PrimaryAction));

        widget.DisarmAreaCommand.Execute(null);

        await Until(() => widget.ArmingStateId == ArmingStateId.Disarmed, "the widget reads the area disarmed");
        Assert.Equal("Disarmed", (await session.Client.GetEntityAsync<IIntrusionAreaEntity>(Warehouse, "ArmingState")).ArmingState);
        await Until(() => widget.PrimaryAction == widget.ArmAreaCommand, "a disarmed area offers arming first");
        Assert.DoesNotContain(widget.DisarmAreaCommand, widget.SecondaryActions);
    }

    [Fact]
    public void Before_its_area_is_loaded_the_area_widget_answers_its_bindings_with_no_state()
    {
        var widget = new IntrusionAreaWidgetViewModel(session.Client, null, session, session, null, null, Notifier(),
            NullLogger<IntrusionAreaWidgetViewModel>.Instance, session.Commands);

        // The view binds these before the area's entity has been fetched.
        Assert.True(widget.MoreCommand.CanExecute(null));
        // Unknown and Normal are what the widget answers before SetManagedItem has given it an
        // area.
        Assert.Equal(ArmingStateId.Unknown, widget.ArmingStateId);
        Assert.Equal(AlarmStateId.Normal, widget.AlarmStateId);
    }

    [Fact]
    public async Task The_sign_in_token_carries_the_view_cameras_privilege_the_area_widget_checks()
    {
        // The app loads its modules before signing in, and the token asks for the privileges their screens name.
        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(IntrusionAreaWidgetViewModel).TypeHandle);
        // A fresh client signs in so that its token is requested after the widget's class
        // constructor has run.
        var client = new WorkspaceSecurityCenterClient(null, new UserTokenPrivilegesHelper(), null, NullLogger<WorkspaceSecurityCenterClient>.Instance);
        await client.LogonAsync(new MobileBasicLogonInfo(session.Server.Address, "admin", "pass"), CancellationToken.None);

        Assert.Contains(ViewCameras, client.IdentityClaims.GrantedPrivileges);
    }

    [Fact]
    public async Task An_open_input_is_bypassed_and_unbypassed_and_leads_to_its_area()
    {
        var input = await session.Client.GetEntityAsync<IIntrusionInputDeviceEntity>(Window);
        // The privilege set is filled by asking the input for each privilege one at a time and
        // adding those it grants to the request added just above, which is at index 0.
        var privileges = new EntitiesPrivileges();
        privileges.AddRequest(input, PrivilegeHelper.IntrusionInputDevicePrivileges);
        foreach (var privilege in PrivilegeHelper.IntrusionInputDevicePrivileges)
        {
            if (await input.HasPrivilegesAsync([privilege])) privileges.PrivilegeData[0].GrantedPrivileges.Add(privilege);
        }

        var widget = new InputWidgetViewModel(session.Client, session, session, null, null, Notifier(),
            NullLogger<InputWidgetViewModel>.Instance, session.Commands);
        await widget.SetManagedItem(input, privileges);
        Assert.False(widget.IsBypassed);

        // The requested flag picks the direction the bypass command takes: true to bypass, false
        // to remove the bypass.
        widget.IsBypassedRequested = true;
        widget.BypassCommand.Execute(null);
        await Until(() => widget.IsBypassed, "the widget reads the input bypassed");
        Assert.Equal("Bypassed", (await session.Client.GetEntityAsync<IIntrusionInputDeviceEntity>(Window, "BypassedState")).BypassedState);

        widget.IsBypassedRequested = false;
        widget.BypassCommand.Execute(null);
        await Until(() => !widget.IsBypassed, "the widget reads the input no longer bypassed");

        // The handler keeps the items the widget asks to open, expected to be the office area
        // alone.
        IList<object> opened = null;
        widget.NavigationRequested += (_, items) => opened = items;
        widget.NavigateToIntrusionAreaCommand.Execute(null);
        await Until(() => opened != null, "the input's area is opened");
        Assert.Equal(Office, Assert.IsAssignableFrom<IEntity>(Assert.Single(opened)).Id);
    }

    [Fact]
    public async Task An_output_opened_from_its_entity_is_pulsed_with_a_behaviour_of_the_system()
    {
        var output = await session.Client.GetEntityAsync<IOutputDeviceEntity>(Siren);
        // The output is wrapped through the output drawer context, and the widget is given that
        // wrapper rather than the raw entity.
        var drawer = new OutputDrawerContext(null, session.Client, new WidgetViewContext(output, session.Client.BuildEntityMonitor(), null), null, session.Threads);
        var wrapper = Assert.IsType<IntrusionOutputDeviceEntityWrapper>(Assert.Single(await drawer.GetMainEntitiesAsync([output])));
        var widget = new OutputWidgetViewModel(session.Client, session, session, null, Notifier(), NullLogger<OutputWidgetViewModel>.Instance, session.Commands);
        await widget.SetManagedItem(wrapper, null);
        Assert.True(widget.IsTriggerCommandEnabled);

        // The pulse shows the output active, then back to normal when it ends.
        var trigger = widget.TriggerOutputCommand.ExecuteAsync(Assert.Single(widget.OutputBehaviors, behaviour => behaviour.Name == "Pulse"));
        // The trigger task is not awaited before these waits, so the active state and then the off
        // state can be seen while the pulse runs.
        await Until(() => widget.OutputStateId == OutputStateId.Active, "the widget reads the output active");
        await Until(() => widget.OutputStateId == OutputStateId.Off, "the widget reads the output back to normal");

        // Awaiting the task only now lets any failure of the command still fail the test.
        await trigger;
        Assert.DoesNotContain(session.Toasts, toast => toast.Contains("Pulse"));
    }

    [Fact]
    public async Task An_output_the_user_may_trigger_tells_its_view_that_triggering_is_enabled()
    {
        var output = await session.Client.GetEntityAsync<IOutputDeviceEntity>(Siren);
        var drawer = new OutputDrawerContext(null, session.Client, new WidgetViewContext(output, session.Client.BuildEntityMonitor(), null), null, session.Threads);
        var wrapper = Assert.IsType<IntrusionOutputDeviceEntityWrapper>(Assert.Single(await drawer.GetMainEntitiesAsync([output])));
        var widget = new OutputWidgetViewModel(session.Client, session, session, null, Notifier(), NullLogger<OutputWidgetViewModel>.Instance, session.Commands);
        var changed = new List<string>();
        // Property names are collected from before SetManagedItem, so a notification raised while
        // the item is being set is caught.
        widget.PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        await widget.SetManagedItem(wrapper, null);

        // The trigger buttons bind IsEnabled to this property, so it must be raised once the privilege resolves.
        Assert.True(widget.IsTriggerCommandEnabled);
        Assert.Contains(nameof(OutputWidgetViewModel.IsTriggerCommandEnabled), changed);
    }

    /// <summary>
    /// Dispatch runs the action at once and reports it accepted, and IsDispatchRequired is false,
    /// so callers may skip dispatching. Delayed dispatch and timers throw.
    /// </summary>
    private sealed class MainThread : IDispatcherProvider, IDispatcher
    {
        public bool IsDispatchRequired => false;

        public IDispatcher GetForCurrentThread() => this;

        public bool Dispatch(Action action)
        {
            action();
            return true;
        }

        public bool DispatchDelayed(TimeSpan delay, Action action) => throw new NotSupportedException();

        public IDispatcherTimer CreateTimer() => throw new NotSupportedException();
    }
}
