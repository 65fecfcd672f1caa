using System.Net;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.IntrusionDetection.Enumerations;
using Lantedor.Mobile.IntrusionDetection.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Tests.General;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.RestWrappers.Enumerations;

namespace Lantedor.Tests.Intrusion;

/// <summary>
/// The area and input actions of the intrusion widgets, sent through the area and input entities to
/// the Security Center stand-in, and the states the widgets then read back.
/// </summary>
public sealed class AreaActionsTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    private static readonly Guid Office = new("1a000000-0000-4000-8000-000000000001");
    private static readonly Guid Warehouse = new("1a000000-0000-4000-8000-000000000002");
    private static readonly Guid Siren = new("1e000000-0000-4000-8000-000000000001");
    private static readonly Guid Window = new("1d000000-0000-4000-8000-000000000002");

    /// <summary>
    /// Reads only the arming, alarm and capability fields and wraps the entity. Checks call this
    /// again after each action, so they see the server's current state rather than the wrapper read
    /// before the action.
    /// </summary>
    private async Task<IntrusionAreaEntityWrapper> Area(Guid id) =>
        new(await session.Client.GetEntityAsync<IIntrusionAreaEntity>(id, "ArmingState", "AlarmState", "Capabilities"));

    [Fact]
    public async Task An_alarm_triggered_on_an_area_is_silenced_then_acknowledged()
    {
        // This wrapper only sends the actions; it is never read for state after the first trigger.
        var area = await Area(Warehouse);

        Assert.Equal(HttpStatusCode.OK, (await area.TriggerIntrusionAlarmAsync()).StatusCode);
        Assert.True((await Area(Warehouse)).IsInAlarm);
        Assert.Equal(HttpStatusCode.OK, (await area.SilenceIntrusionAlarmAsync()).StatusCode);
        // A silenced alarm is still an alarm, shown as such, until acknowledged.
        var silenced = await Area(Warehouse);
        // Silencing clears nothing by itself: the area is both silenced and still in alarm.
        Assert.True(silenced.IsAreaAlarmSilenced && silenced.IsInAlarm);
        // The display text for a silenced alarm is the same as for any active alarm.
        Assert.Equal("Alarm active", EnumExtensions.ToText(silenced.AlarmStateId));
        Assert.Equal(HttpStatusCode.OK, (await area.AcknowledgeIntrusionAlarmAsync()).StatusCode);
        // Only acknowledging takes the area out of alarm.
        Assert.False((await Area(Warehouse)).IsInAlarm);
    }

    [Fact]
    public async Task An_armed_area_disarms_and_an_open_input_is_bypassed_then_unbypassed()
    {
        var warehouse = await Area(Warehouse);
        Assert.Equal(ArmingStateId.MasterArmed, warehouse.ArmingStateId);
        Assert.Equal(HttpStatusCode.OK, (await warehouse.DisarmZoneAsync()).StatusCode);
        Assert.Equal(ArmingStateId.Disarmed, (await Area(Warehouse)).ArmingStateId);

        var office = await Area(Office);
        // The office starts not ready. The window read next is the input that the bypass arming in
        // the next test bypasses.
        Assert.Equal(ArmingStateId.NotAllInputsDevicesAreInNormalState, office.ArmingStateId);
        var input = new IntrusionInputDeviceEntityWrapper(await session.Client.GetEntityAsync<IIntrusionInputDeviceEntity>(Window));
        Assert.True(input.IsInAbnormalState);
        Assert.Equal(HttpStatusCode.OK, (await input.BypassInputAsync()).StatusCode);
        // The bypass state comes back from the server as text, so it is compared to the literal
        // words.
        Assert.Equal("Bypassed", (await session.Client.GetEntityAsync<IIntrusionInputDeviceEntity>(Window, "BypassedState")).BypassedState);
        Assert.Equal(HttpStatusCode.OK, (await input.UnbypassInputAsync()).StatusCode);
        Assert.Equal("NotBypassed", (await session.Client.GetEntityAsync<IIntrusionInputDeviceEntity>(Window, "BypassedState")).BypassedState);
    }

    [Fact]
    public async Task A_not_ready_area_arms_only_with_its_open_input_bypassed_and_disarming_ends_the_bypass()
    {
        var arming = new IntrusionAreaArmingService(session.Client, session);

        // Normal arming of a not-ready area returns false and leaves it unarmed; the same call
        // with the bypass arming type returns true.
        Assert.False(await arming.ArmArea(await Area(Office), ArmingScopeId.Master, ArmingTypeId.Normal, TimeSpan.Zero));
        Assert.True(await arming.ArmArea(await Area(Office), ArmingScopeId.Master, ArmingTypeId.Bypass, TimeSpan.Zero));
        Assert.Equal(ArmingStateId.MasterArmed, (await Area(Office)).ArmingStateId);
        Assert.Equal("Bypassed", (await session.Client.GetEntityAsync<IIntrusionInputDeviceEntity>(Window, "BypassedState")).BypassedState);

        // Disarming puts the office back to not ready and clears the window's bypass.
        Assert.Equal(HttpStatusCode.OK, (await (await Area(Office)).DisarmZoneAsync()).StatusCode);
        Assert.Equal(ArmingStateId.NotAllInputsDevicesAreInNormalState, (await Area(Office)).ArmingStateId);
        Assert.Equal("NotBypassed", (await session.Client.GetEntityAsync<IIntrusionInputDeviceEntity>(Window, "BypassedState")).BypassedState);
    }

    [Fact]
    public async Task An_output_triggered_with_a_behaviour_turns_active()
    {
        var output = new IntrusionOutputDeviceEntityWrapper(await session.Client.GetEntityAsync<IOutputDeviceEntity>(Siren, "OutputState"), []);
        Assert.Equal("Off", output.OutputState);

        // The Guid passed is the behaviour the output is triggered with.
        Assert.Equal(HttpStatusCode.OK, (await output.TriggerOutputAsync(new Guid("1b000000-0000-4000-8000-000000000001"))).StatusCode);

        Assert.Equal("Active", (await session.Client.GetEntityAsync<IOutputDeviceEntity>(Siren, "OutputState")).OutputState);
    }
}
