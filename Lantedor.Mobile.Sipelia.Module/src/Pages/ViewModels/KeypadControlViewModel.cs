using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Timers;
using Lantedor.Mobile.Core.WebRtc;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Mobile.Sipelia.Services.AddressBook.Interfaces;
using Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;
using Microsoft.Extensions.Logging;
using ITimer = Lantedor.Mobile.Core.Timers.ITimer;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels;

/// <summary>
/// Represents a view model for the keypad control.
/// </summary>
public sealed class KeypadControlViewModel : ViewModelBase
{
    /// <summary>
    /// Keypad input is capped at this many characters; AppendKeyExecute ignores further keys once
    /// the dial reaches it.
    /// </summary>
    internal const int MAX_EXTENSION_LENGTH = 15;
    /// <summary>
    /// The first repeat waits this long after a press, so a short tap removes only one character.
    /// </summary>
    internal const int BACKSPACE_INITIAL_DELAY_MS = 500;
    /// <summary>
    /// Once the initial delay has passed, a character is removed at this interval, so holding for
    /// one second after the delay removes about 20 characters.
    /// </summary>
    internal const int BACKSPACE_REPEAT_RATE_MS = 50;

    private readonly ICallService _callService;
    private readonly ILogger _logger;
    private readonly IThreadService _threadService;
    private readonly ITimer _backspaceTimer;
    private readonly IAddressBookService _addressBookService;

    private bool _userCanCallIntercom;
    private CancellationTokenSource _backspaceCancellationToken = null;
    private string _displayedDial = string.Empty;
    private bool _canRemoveChar;

    /// <summary>
    /// Initializes a new instance of the <see cref="KeypadControlViewModel" /> class.
    /// </summary>
    /// <param name="callService">The call service.</param>
    /// <param name="logger">The logger.</param>
    /// <param name="addressBookService">The address book service.</param>
    /// <param name="userIdentityClaimsService">The user identity claim service.</param>
    /// <param name="threadService">The thread service.</param>
    /// <param name="backspaceTimer">The timer used to repeat the backspace.</param>
    /// <param name="commandBuilder">The command builder.</param>
    public KeypadControlViewModel(ICallService callService,
                                  ILogger logger,
                                  IAddressBookService addressBookService,
                                  IUserIdentityClaimsService userIdentityClaimsService,
                                  IThreadService threadService,
                                  ITimer backspaceTimer,
                                  ICommandBuilder commandBuilder)
        : base(commandBuilder)
    {
        _callService = callService;
        _addressBookService = addressBookService;
        _logger = logger;
        _threadService = threadService;
        _backspaceTimer = backspaceTimer;

        // The privilege is read once at construction, so a change in claims is not seen until a
        // new view model is created.
        _userCanCallIntercom = userIdentityClaimsService.HasPrivilege("{00000999-D71E-40FB-AB81-2FB8A2B9A5F3}");
        AppendKeyCommand = commandBuilder.Build<string>(AppendKeyExecute);
        CallCommand = commandBuilder.Build<int?>(MakeCall);
        BackspacePressCommand = commandBuilder.Build(OnBackspacePressCommandExecute);
        BackspaceReleaseCommand = commandBuilder.Build(OnBackspaceReleaseCommandExecute);
    }

    /// <summary>
    /// Gets the dial from the keypad.
    /// </summary>
    public string DisplayedDial
    {
        get => _displayedDial;
        set => SetProperty(ref _displayedDial, value, DisplayedDialChanged);
    }

    /// <summary>
    /// Gets a value indicating whether the last character is removable from displayed dial.
    /// </summary>
    /// <value>
    ///   <c>true</c> if the character is removable from the displayed dial; otherwise, <c>false</c>.
    /// </value>
    public bool CanRemoveChar
    {
        get => _canRemoveChar;
        set => SetProperty(ref _canRemoveChar, value);
    }
    /// <summary>
    /// Gets the append key command.
    /// </summary>
    /// <value>
    /// The append key command.
    /// </value>
    public ICommand AppendKeyCommand { get; private set; }

    /// <summary>
    /// Gets the backspace press command.
    /// </summary>
    /// <value>
    /// The backspace press command.
    /// </value>
    public ICommand BackspacePressCommand { get; private set; }

    /// <summary>
    /// Gets the backspace release command.
    /// </summary>
    /// <value>
    /// The backspace release command.
    /// </value>
    public ICommand BackspaceReleaseCommand { get; private set; }

    /// <summary>
    /// Gets the make key call command.
    /// </summary>
    /// <value>
    /// The make key call command.
    /// </value>
    public ICommand CallCommand { get; private set; }

    /// <summary>
    /// Initializes the asynchronous.
    /// </summary>
    /// <param name="parameters">The parameters.</param>
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        // The handler is attached here rather than in the constructor, and it is detached in
        // Destroy, so the subscription lasts as long as the page is initialized.
        _backspaceTimer.OnIntervalElapsed += OnBackspaceTimerElapsed;
    }

    /// <summary>
    /// Releases allocated unmanaged and managed resources.
    /// </summary>
    protected override void Destroy(bool destroying)
    {
        try
        {
            // Only an explicit destroy releases the timer; any other call goes straight to the
            // base class.
            if (!destroying)
            {
                return;
            }
            _backspaceTimer.OnIntervalElapsed -= OnBackspaceTimerElapsed;
            _backspaceTimer.Dispose();
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "An error occured while destroying");
        }
        finally
        {
            base.Destroy(destroying);
        }
    }

    /// <summary>
    /// Executes when remove button is pressed.
    /// </summary>
    public void OnBackspacePressCommandExecute()
    {
        // The first character is removed at once on press, and the timer handles only the repeats
        // that come after it.
        RemoveLastCharExecute();
        // Each press creates a fresh source, so a cancel from an earlier release does not stop
        // this hold.
        _backspaceCancellationToken = new CancellationTokenSource();
        _backspaceTimer.Interval = TimeSpan.FromMilliseconds(BACKSPACE_INITIAL_DELAY_MS);
        _backspaceTimer.Start();
    }

    /// <summary>
    /// Executes when remove button is released.
    /// </summary>
    public void OnBackspaceReleaseCommandExecute()
    {
        // The timer is not stopped here; it is stopped on its next tick, once it sees the
        // cancellation.
        _backspaceCancellationToken?.Cancel();
    }

    /// <summary>
    /// Executes when the backspace timer interval elapses.
    /// </summary>
    private void OnBackspaceTimerElapsed(object sender, TimerElapsedEventArgs e)
    {

        // This handler assumes a press has already created the source; a tick that arrives before
        // any press would find it null.
        if (_backspaceCancellationToken.IsCancellationRequested)
        {
            _backspaceTimer.Stop();
        }
        else
        {
            // The first tick that fires after the initial delay switches the timer to the fast
            // repeat rate. Every later tick already runs at that rate, so the interval is set only
            // once per hold.
            if (_backspaceTimer.Interval.TotalMilliseconds == BACKSPACE_INITIAL_DELAY_MS)
            {
                _backspaceTimer.Interval = TimeSpan.FromMilliseconds(BACKSPACE_REPEAT_RATE_MS);
            }
            // Timer ticks may arrive off the UI thread, and changing DisplayedDial raises
            // property-change notifications for bound controls.
            _threadService.InvokeOnMainThreadAsync(() =>
            {
                RemoveLastCharExecute();
            });
        }

    }

    /// <summary>
    /// Make a call with the given callee extension.
    /// </summary>
    /// <param name="calleeExtension">The callee extension.</param>
    private async void MakeCall(int? calleeExtension)
    {
        // The command can run with no extension at all, for example when the dial cannot be parsed
        // to a number.
        if (calleeExtension == null)
        {
            _logger.LogError("Couldn't start a call with null extension");
            return;
        }
        // Check whether the destination entity is an intercom or not
        if (await IsIntercomAsync(calleeExtension.Value) && !_userCanCallIntercom)
        {
            _logger.LogError("The current user does not have the permission to call intercoms.");
            return;
        }
        // The call is always started in intercom mode, whether or not the address book lists the
        // callee as an intercom.
        bool isCallAccepted = await _callService.StartCallAsync(calleeExtension.Value, CallMode.Intercom);
        if (!isCallAccepted)
        {
            _logger.LogWarning($"Couldn't start call for calle extension: {calleeExtension.Value}");
            return;
        }
        _logger.LogInformation($"Call with extension : {calleeExtension} started successfully");
    }

    /// <summary>
    /// Checks if the provided extension corresponds to an intercom.
    /// This information is taken from the address book, where we don't have to call the SC.
    /// </summary>
    /// <param name="extension">The SIP extension of the potential intercom.</param>
    /// <returns>A task with a boolean value depending on whether the provided extension exists in the address book as an intercom.</returns>
    public async Task<bool> IsIntercomAsync(int extension)
    {
        var contacts = await _addressBookService.GetContactsAsync();
        // An extension counts as an intercom only when a contact has both the intercom type and
        // that exact extension; with no contacts, the result is false.
        return contacts.Any(contact => contact.Type == ContactType.Intercom && contact.Extension == extension);
    }

    /// <summary>
    /// Executes when a key is pressed.
    /// </summary>
    /// <param name="keyToAppend">The key to append.</param>
    private void AppendKeyExecute(string keyToAppend)
    {
        // The key is appended whole, so a key longer than one character could push the length past
        // the cap, because only the current length is checked.
        if (DisplayedDial.Length >= MAX_EXTENSION_LENGTH)
        {
            _logger.LogWarning("Max extension length reached");
            return;
        }
        DisplayedDial += keyToAppend;
    }

    /// <summary>
    /// Remove key last.
    /// </summary>
    private void RemoveLastCharExecute()
    {
        if (string.IsNullOrEmpty(DisplayedDial))
        {
            return;
        }
        DisplayedDial = DisplayedDial.Remove(DisplayedDial.Length - 1, 1);
    }

    private void DisplayedDialChanged()
    {
        // This keeps the backspace button's enabled state in step with every change to the dial,
        // whether from typing, deleting or setting the value directly.
        CanRemoveChar = DisplayedDial != string.Empty;
    }
}
