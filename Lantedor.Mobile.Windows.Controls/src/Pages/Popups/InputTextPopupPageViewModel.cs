using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.Windows.Controls.Pages.Popups;

/// <summary>
/// Page model of the popup that asks for a text. Confirming hands the text back through the
/// caller's TaskCompletionSource; cancelling hands back null.
/// </summary>
public class InputTextPopupPageViewModel : PageViewModelBase
{
    private TaskCompletionSource<string> _taskCompletion;
    private Func<string, bool> _validationFunction;
    private string _popupTitle;
    private string _confirmationText;
    private string _text = string.Empty;
    private int _maxLength = int.MaxValue;

    public InputTextPopupPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        CancelCommand = commandBuilder.Build(ExecuteCancelCommand);
        // Re-evaluated on each change of Text, so the button follows the validation as the user types.
        ConfirmationCommand = commandBuilder.ThatObservesProperty(() => Text).Build(ExecuteConfirmationCommand, CanExecuteConfirmationCommand);
    }

    public string PopupTitle
    {
        get => _popupTitle;
        set => SetProperty(ref _popupTitle, value);
    }

    public string ConfirmationText
    {
        get => _confirmationText;
        set => SetProperty(ref _confirmationText, value);
    }

    public string Text
    {
        get => _text;
        set => SetProperty(ref _text, value);
    }

    public int MaxLength
    {
        get => _maxLength;
        set => SetProperty(ref _maxLength, value);
    }

    public IActionCommand CancelCommand { get; }

    public IActionCommand ConfirmationCommand { get; }

    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);
        if (parameters is InputTextPopupPageParameters popupParameters)
        {
            _taskCompletion = popupParameters.TaskCompletion;
            _validationFunction = popupParameters.ValidationFunction;
            PopupTitle = popupParameters.Title;
            ConfirmationText = popupParameters.ConfirmationText;
            MaxLength = popupParameters.MaxLength;
            ConfirmationCommand.RaiseCanExecuteChanged();
        }
    }

    private bool CanExecuteConfirmationCommand() => _validationFunction?.Invoke(Text) ?? true;

    private void ExecuteConfirmationCommand()
    {
        // TrySetResult makes a second tap, or a tap after cancel, a no-op.
        _taskCompletion?.TrySetResult(Text);
    }

    private void ExecuteCancelCommand()
    {
        _taskCompletion?.TrySetResult(null);
    }
}
