/*
 * Wraps an alarm-triggered event as a notification envelope. The builder produces one only when
 * the client's identity claims grant both of two privileges and the event is an
 * AlarmTriggeredEvent. Running the envelope's default action first resolves a display name for the
 * source into SourceName. It then either hands the alarm instance to an alarm report page that is
 * already on screen, or navigates to the alarm page with that instance id.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.General.Pages;
using Lantedor.Mobile.General.Pages.ViewModels;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components;
using Lantedor.Workspace.Components.Envelopes;

namespace Lantedor.Mobile.General.Components.Notifications;

/// <summary>
/// Envelope for AlarmTriggeredEvent.
/// </summary>
public class AlarmTriggeredEnvelope : EventEnvelope
{
    #region Properties

    /// <summary>
    /// Null when the base Event is not an AlarmTriggeredEvent; the command below dereferences it
    /// with the null-forgiving operator.
    /// </summary>
    private AlarmTriggeredEvent? SpecificEvent => Event as AlarmTriggeredEvent;

    #endregion Properties

    #region Methods

    /// <inheritdoc />
    protected override string FailToNavigateErrorMessage => $"An error has occurred while displaying alarm {SourceEntity?.Name} ({SourceEntity?.Id})";

    /// <summary>
    /// Initializes a new instance of the <see cref="AlarmTriggeredEnvelope" /> class.
    /// </summary>
    /// <param name="scClient">The security center client.</param>
    /// <param name="toastService">The toast message service.</param>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="sourceEntity">the source of the alarm.</param>
    /// <param name="notification">The notification.</param>
    /// <param name="alarmEvent">The alarmEvent.</param>
    public AlarmTriggeredEnvelope(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity? sourceEntity, Notification? notification, AlarmTriggeredEvent alarmEvent)
        : base(scClient, toastService, navigationService, sourceEntity, notification, alarmEvent)
    {
        Icon = Icons.Alarm_QualificationInProcess;
    }

    #region Commands

    /// <summary>
    /// Displays the alarm.
    /// </summary>
    private async void OnDisplayAlarmCommandExecute()
    {

        // Fallback text kept when there is no source entity.
        SourceName = ResourcesProvider.GetString("STR_UNKNOWN");

        if (SourceEntity is not null)
        {
            SourceName = SourceEntity.Name;

            // A user with an empty first name keeps the entity Name; otherwise first name "A" and
            // last name "B" give "A B".
            if (SourceEntity is IUserEntity user)
                SourceName = string.IsNullOrEmpty(user.FirstName) ? user.Name : $"{user.FirstName} {user.LastName}";
        }

        // Reuses an alarm report view model already bound to the current page instead of
        // navigating to a new one.
        if (Application.Current!.GetCurrentPage()?.BindingContext is AlarmReportPageViewModel alarmReportPageViewModel)
        {
            await alarmReportPageViewModel.ShowInstanceAsync(SpecificEvent!.InstanceId);
        }
        else
        {
            // DirectNavigation is set only on this path, where a fresh alarm page is opened.
            var pageParameters = new AlarmReportParameters { InstanceId = SpecificEvent!.InstanceId, DirectNavigation = true };
            await NavigateTo(Pages.Pages.Alarm.Id, pageParameters, true);
        }
    }

    #endregion Commands    

    #endregion Methods

    /// <summary>
    /// The async void command is started without being awaited, so this returns an already
    /// completed Task and exceptions from the command do not reach the caller.
    /// </summary>
    protected override Task ExecuteDefaultAction()
    {
        OnDisplayAlarmCommandExecute();

        return Task.CompletedTask;
    }    
}

/// <summary>
/// AlarmTriggeredEnvelope build.
/// </summary>
internal class AlarmTriggeredEnvelopeBuilder : IEventEnvelopeBuilder
{
    // Priority
    public int Priority => 1;

    /// <summary>
    /// Fixed identifier for this builder.
    /// </summary>
    public Guid UniqueId => new Guid("{F8F0FEEF-781B-4C2B-98D2-E4B2AFC4EC7D}");

    public Task<List<INotificationEnvelope>> CreateEnvelopesAsync(IWorkspaceSecurityCenterClient scClient, IToastMessageService toastService, INavigationService navigationService, IEntity? sourceEntity, Notification? notification, EventBase theEvent)
    {
        var envelopes = new List<INotificationEnvelope>();
        // Both privileges must be granted; if either is missing, no envelope is built and the list
        // stays empty.
        if (scClient.IdentityClaims.GrantedPrivileges.Contains(new Guid("d72f6995-548c-4c38-a4fa-0fddd2a7674d")) &&
            scClient.IdentityClaims.GrantedPrivileges.Contains(new Guid("{c1514a8e-a820-4d4b-a51f-e5c5802ca58b}")))
        {
            if (theEvent is AlarmTriggeredEvent customEvent)
                envelopes.Add(new AlarmTriggeredEnvelope(scClient, toastService, navigationService, sourceEntity, notification, customEvent));
        }
        // The returned list holds zero or one envelope.
        return Task.FromResult(envelopes);
    }

    public void Dispose()
    {
    }
}
