/*
 * Defines the bindable surface of a call menu control: command slots and state flags that a parent
 * page can bind to, plus a constructor that loads the XAML-declared content. Each value is
 * registered once as a static BindableProperty and read and written through a matching CLR
 * property via GetValue and SetValue, so bindings and code setters share one stored value per
 * instance. None of the registrations supplies a default, a binding mode, a validator or a change
 * callback, so the class stores values without reacting to them.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace Lantedor.Mobile.Sipelia.Controls;

using Lantedor.Client.Enums;
using Lantedor.Resources;

/// <summary>
/// CallMenuControl class
/// </summary>
public partial class CallMenuControl
{
    #region Public Bindable Properties

    /// <summary>
    /// Command slots are ICommand-typed and start as null until a binding or setter supplies one.
    /// The registered name comes from nameof, so it always matches the wrapper property that XAML
    /// resolves by name.
    /// </summary>
    public static readonly BindableProperty HoldCommandProperty =
        BindableProperty.Create(nameof(HoldCommand), typeof(ICommand), typeof(CallMenuControl));

    public static readonly BindableProperty MuteMicrophoneCommandProperty =
        BindableProperty.Create(nameof(MuteMicrophoneCommand), typeof(ICommand), typeof(CallMenuControl));

    public static readonly BindableProperty ToggleKeypadCommandProperty =
        BindableProperty.Create(nameof(ToggleKeypadCommand), typeof(ICommand), typeof(CallMenuControl));

    public static readonly BindableProperty ToggleSpeakerCommandProperty =
        BindableProperty.Create(nameof(ToggleSpeakerCommand), typeof(ICommand), typeof(CallMenuControl));

    public static readonly BindableProperty MuteVideoCommandProperty =
        BindableProperty.Create(nameof(MuteVideoCommand), typeof(ICommand), typeof(CallMenuControl));

    public static readonly BindableProperty TransferCommandProperty =
        BindableProperty.Create(nameof(TransferCommand), typeof(ICommand), typeof(CallMenuControl));

    /// <summary>
    /// No default value is passed, so this bool starts as false and the transfer button flag stays
    /// false until something sets it.
    /// </summary>
    public static readonly BindableProperty IsTransferButtonVisibleProperty =
        BindableProperty.Create(nameof(IsTransferButtonVisible), typeof(bool), typeof(CallMenuControl));

    public static readonly BindableProperty UnlockDoorCommandProperty =
        BindableProperty.Create(nameof(UnlockDoorCommand), typeof(ICommand), typeof(CallMenuControl));

    public static readonly BindableProperty IsUnlockDoorCommandEnabledProperty =
        BindableProperty.Create(nameof(IsUnlockDoorCommandEnabled), typeof(bool), typeof(CallMenuControl));

    /// <summary>
    /// Typed as the Icons enum. With no default passed it starts at the enum's zero value.
    /// </summary>
    public static readonly BindableProperty UnlockDoorIconProperty =
        BindableProperty.Create(nameof(UnlockDoorIcon), typeof(Icons), typeof(CallMenuControl));

    public static readonly BindableProperty HasAssociatedDoorProperty =
        BindableProperty.Create(nameof(HasAssociatedDoor), typeof(bool), typeof(CallMenuControl));

    /// <summary>
    /// These three flags hold call state, not actions. Nothing in this class ties them to
    /// MuteMicrophoneCommand, MuteVideoCommand or ToggleSpeakerCommand, so a flag changes only when
    /// it is bound or set.
    /// </summary>
    public static readonly BindableProperty IsMicrophoneMutedProperty =
        BindableProperty.Create(nameof(IsMicrophoneMuted), typeof(bool), typeof(CallMenuControl));

    public static readonly BindableProperty IsVideoMutedProperty =
        BindableProperty.Create(nameof(IsVideoMuted), typeof(bool), typeof(CallMenuControl));

    public static readonly BindableProperty IsSpeakerPhoneOnProperty =
        BindableProperty.Create(nameof(IsSpeakerPhoneOn), typeof(bool), typeof(CallMenuControl));

    #endregion //Public Bindable Properties

    #region Public Properties

    /// <summary>
    /// Each wrapper is a thin pass-through. The getter casts the stored object back to the
    /// registered type, and that cast holds for bool because the unset default is false rather than
    /// null. The setter goes through SetValue so that change notifications reach bindings.
    /// </summary>
    public bool IsMicrophoneMuted
    {
        get => (bool)GetValue(IsMicrophoneMutedProperty);
        set => SetValue(IsMicrophoneMutedProperty, value);
    }

    public bool IsVideoMuted
    {
        get => (bool)GetValue(IsVideoMutedProperty);
        set => SetValue(IsVideoMutedProperty, value);
    }

    public bool IsSpeakerPhoneOn
    {
        get => (bool)GetValue(IsSpeakerPhoneOnProperty);
        set => SetValue(IsSpeakerPhoneOnProperty, value);
    }

    public bool HasAssociatedDoor
    {
        get => (bool)GetValue(HasAssociatedDoorProperty);
        set => SetValue(HasAssociatedDoorProperty, value);
    }

    /// <summary>
    /// The getter returns whatever was bound, including null, with no guard in this class.
    /// </summary>
    public ICommand HoldCommand
    {
        get => (ICommand)GetValue(HoldCommandProperty);
        set => SetValue(HoldCommandProperty, value);
    }

    public ICommand MuteMicrophoneCommand
    {
        get => (ICommand)GetValue(MuteMicrophoneCommandProperty);
        set => SetValue(MuteMicrophoneCommandProperty, value);
    }

    public ICommand ToggleKeypadCommand
    {
        get => (ICommand)GetValue(ToggleKeypadCommandProperty);
        set => SetValue(ToggleKeypadCommandProperty, value);
    }

    public ICommand ToggleSpeakerCommand
    {
        get => (ICommand)GetValue(ToggleSpeakerCommandProperty);
        set => SetValue(ToggleSpeakerCommandProperty, value);
    }

    public ICommand MuteVideoCommand
    {
        get => (ICommand)GetValue(MuteVideoCommandProperty);
        set => SetValue(MuteVideoCommandProperty, value);
    }

    public ICommand TransferCommand
    {
        get => (ICommand)GetValue(TransferCommandProperty);
        set => SetValue(TransferCommandProperty, value);
    }

    public bool IsTransferButtonVisible
    {
        get => (bool)GetValue(IsTransferButtonVisibleProperty);
        set => SetValue(IsTransferButtonVisibleProperty, value);
    }

    public ICommand UnlockDoorCommand
    {
        get => (ICommand)GetValue(UnlockDoorCommandProperty);
        set => SetValue(UnlockDoorCommandProperty, value);
    }

    public bool IsUnlockDoorCommandEnabled
    {
        get => (bool)GetValue(IsUnlockDoorCommandEnabledProperty);
        set => SetValue(IsUnlockDoorCommandEnabledProperty, value);
    }

    public Icons UnlockDoorIcon
    {
        get => (Icons)GetValue(UnlockDoorIconProperty);
        set => SetValue(UnlockDoorIconProperty, value);
    }

    #endregion //Public Properties

    #region Constructors

    /// <summary>
    /// InitializeComponent loads the paired XAML and wires its named elements. It must run before
    /// any of those elements are touched, so added constructor logic belongs after it.
    /// </summary>
    public CallMenuControl()
    {
        InitializeComponent();
    }

    #endregion //Constructors
}
