/*
 * Holds the text typed on the in-call keypad, where each key press appends a string and
 * RemoveCharCommand deletes the last character.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using System.Windows.Input;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels;

public class IncallKeypadControlViewModel : ViewModelBase
{
    public ICommand AppendKeyCommand { get; private set; }

    public ICommand RemoveCharCommand { get; private set; }

    private string _displayText = string.Empty;

    public string DisplayText
    {
        get => _displayText;
        set => SetProperty(ref _displayText, value);
    }

    public IncallKeypadControlViewModel(ICommandBuilder commandBuilder) : base(commandBuilder)
    {
        AppendKeyCommand = commandBuilder.Build<string>(AppendKeyExecute);
        RemoveCharCommand = commandBuilder.Build(RemoveLastCharExecute);
    }

    private void AppendKeyExecute(string keyToAppend)
    {
        // A null key leaves the text unchanged, because joining a string with null adds nothing.
        DisplayText += keyToAppend;
    }

    private void RemoveLastCharExecute()
    {
        // Empty text is left as it is. For example, "12#" becomes "12".
        if (DisplayText.Length > 0)
        {
            DisplayText = DisplayText.Remove(DisplayText.Length - 1, 1);
        }
    }
}
