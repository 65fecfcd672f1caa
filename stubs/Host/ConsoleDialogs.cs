// Stands in for the phone and MAUI's Android platform: the system alert, action sheet and prompt dialogs.
using Microsoft.Maui.Controls.Internals;

namespace Lantedor.Host;

/// <summary>
/// The dialogs pages open with DisplayAlertAsync / DisplayActionSheetAsync / DisplayPromptAsync.
/// Each waits, shown over the page, until the user taps one of its buttons (or goes back, which
/// cancels it). Several dialogs queue; the oldest is shown.
/// </summary>
public sealed class ConsoleDialogs
{
    private readonly List<Dialog> _open = new();

    /// <summary>
    /// Raised when a dialog opens.
    /// </summary>
    public event Action<Dialog> Opened;

    /// <summary>
    /// Gets the dialog shown now, or null.
    /// </summary>
    public Dialog Current
    {
        get
        {
            lock (_open)
            {
                return _open.FirstOrDefault();
            }
        }
    }

    public Task<bool> ShowAlert(Page page, AlertArguments arguments)
    {
        var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        var buttons = new List<string>();
        if (arguments.Accept != null)
        {
            buttons.Add(arguments.Accept);
        }

        if (arguments.Cancel != null)
        {
            buttons.Add(arguments.Cancel);
        }

        Open(new Dialog(this, "Alert", arguments.Title, arguments.Message, buttons, arguments.Cancel, false,
            answer => tcs.TrySetResult(answer != null && answer == arguments.Accept)));
        return tcs.Task;
    }

    public Task<string> ShowActionSheet(Page page, ActionSheetArguments arguments)
    {
        var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        var buttons = new List<string>();
        if (arguments.Destruction != null)
        {
            buttons.Add(arguments.Destruction);
        }

        buttons.AddRange(arguments.Buttons?.Where(button => button != null) ?? Enumerable.Empty<string>());
        if (arguments.Cancel != null)
        {
            buttons.Add(arguments.Cancel);
        }

        Open(new Dialog(this, "Choose", arguments.Title, null, buttons, arguments.Cancel, false,
            answer => tcs.TrySetResult(answer ?? arguments.Cancel)));
        return tcs.Task;
    }

    public Task<string> ShowPrompt(Page page, PromptArguments arguments)
    {
        var tcs = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        var buttons = new List<string> { arguments.Accept ?? "OK", arguments.Cancel ?? "Cancel" };
        Dialog dialog = null;
        dialog = new Dialog(this, "Prompt", arguments.Title, arguments.Message, buttons, buttons[1], true,
            answer => tcs.TrySetResult(answer == buttons[0] ? dialog.Text ?? string.Empty : null))
        {
            Text = arguments.InitialValue,
            Placeholder = arguments.Placeholder,
            MaxLength = arguments.MaxLength,
        };
        Open(dialog);
        return tcs.Task;
    }

    private void Open(Dialog dialog)
    {
        lock (_open)
        {
            _open.Add(dialog);
        }

        Opened?.Invoke(dialog);
    }

    private void Close(Dialog dialog)
    {
        lock (_open)
        {
            _open.Remove(dialog);
        }
    }

    /// <summary>
    /// One open dialog.
    /// </summary>
    public sealed class Dialog
    {
        private readonly ConsoleDialogs _owner;
        private readonly Action<string> _complete;

        internal Dialog(ConsoleDialogs owner, string kind, string title, string message, IReadOnlyList<string> buttons,
            string cancel, bool hasField, Action<string> complete)
        {
            _owner = owner;
            Kind = kind;
            Title = title;
            Message = message;
            Buttons = buttons;
            Cancel = cancel;
            HasField = hasField;
            _complete = complete;
        }

        public string Kind { get; }

        public string Title { get; }

        public string Message { get; }

        public IReadOnlyList<string> Buttons { get; }

        public string Cancel { get; }

        /// <summary>
        /// Whether the dialog has a text field (a prompt).
        /// </summary>
        public bool HasField { get; }

        public string Text { get; set; }

        public string Placeholder { get; init; }

        /// <summary>
        /// The most characters the field takes, as the phone's keyboard stops there; -1 for no limit.
        /// </summary>
        public int MaxLength { get; init; } = -1;

        /// <summary>
        /// Closes the dialog as if <paramref name="button"/> was tapped; null cancels it.
        /// </summary>
        public void Answer(string button)
        {
            _owner.Close(this);
            _complete(button);
        }
    }
}
