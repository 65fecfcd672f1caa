/*
 * Holds one contact's display state and offers two commands that start a call to the contact's
 * extension through the call service, one audio only and one audio and video. Initialize fills the
 * state from the first managed item when that item is a ContactModel. If it is not, every property
 * keeps its default, including an Extension of 0. Properties with backing fields raise change
 * notifications through SetProperty, but Id, Name and Extension do not.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Data.Models;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Lantedor.Mobile.Windows.Controls.Widgets.ViewModels;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Sipelia.Widgets;

/// <summary>
/// Represents a ViewModel for the <see cref="ContactWidget"/>.
/// </summary>
public sealed class ContactWidgetViewModel : WidgetViewModel
{
    /// <summary>
    /// The call service is shared by both call commands.
    /// </summary>
    private readonly ICallService _callService;
    private ContactStatus _contactStatus;
    private ContactMobileStatus _mobileStatus;
    private ContactType _contactType;
    private bool _showVideoCallOption;

    public ContactStatus ContactStatus
    {
        get { return _contactStatus; }
        set { SetProperty(ref _contactStatus, value); }
    }

    public ContactMobileStatus MobileStatus
    {
        get { return _mobileStatus; }
        set { SetProperty(ref _mobileStatus, value); }
    }

    /// <summary>
    /// Id can be set only inside the class, and only Initialize sets it.
    /// </summary>
    public Guid Id { get; private set; }

    public string Name { get; set; }

    /// <summary>
    /// This is the value passed to StartCallAsync by both commands.
    /// </summary>
    public int Extension { get; set; }

    public bool ShowVideoCallOption
    {
        get { return _showVideoCallOption; }
        set { SetProperty(ref _showVideoCallOption, value); }
    }

    public IAsyncCommand StartAudioOnlyCallCommand { get; }

    public IAsyncCommand StartAudioVideoCallCommand { get; }

    public ContactType Type
    {
        get { return _contactType; }
        set { SetProperty(ref _contactType, value); }
    }

    public ContactWidgetViewModel(
        IWorkspaceSecurityCenterClient scClient,
        IPageDialogService pageDialogService,
        IExternalModuleActionService<DrawerContext> externalModuleActionService,
        ICallService callService,
        ILogger<ContactWidgetViewModel> logger,
        IFeatureFlagService featureFlagService,
        ICommandBuilder commandBuilder) : base(scClient, pageDialogService, externalModuleActionService, logger, commandBuilder)
    {
        _callService = callService;

        StartAudioOnlyCallCommand = CreateCommandThatObserveAndChangeIsBusy(OnStartAudioOnlyCallExecuteAsync);
        StartAudioVideoCallCommand = CreateCommandThatObserveAndChangeIsBusy(OnStartAudioVideoCallExecuteAsync);

        // The flag is read once, at construction, so later changes to the flag do not update this
        // property.
        ShowVideoCallOption = featureFlagService.IsFlagEnabled(FeatureFlags.AudioOnlyWebRtcCalls);
    }

    public void Initialize()
    {
        // A null Context, null ManagedItems, an empty list, or a first item that is not a
        // ContactModel all leave the properties unchanged.
        if (Context?.ManagedItems?.FirstOrDefault() is ContactModel contactData)
        {
            Type = contactData.Type;
            Name = contactData.Name;
            Id = contactData.Id;
            ContactStatus = contactData.Status;
            MobileStatus = contactData.MobileStatus;
            Extension = contactData.Extension;
        }
    }

    private async Task OnStartAudioOnlyCallExecuteAsync()
    {
        // Uses whatever value Extension holds when the command runs, not its value at
        // construction.
        await _callService.StartCallAsync(Extension, CallMode.AudioOnly);
    }

    private async Task OnStartAudioVideoCallExecuteAsync()
    {
        // Identical to the audio-only handler except for CallMode.AudioVideo.
        await _callService.StartCallAsync(Extension, CallMode.AudioVideo);
    }
}
