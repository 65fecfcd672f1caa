/*
 * In-call menu commands for hold, microphone and camera mute, keypad, speaker, transfer and door
 * unlock.
 */
using System.Windows.Input;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces
{
    public interface ICallMenu
    {
        ICommand HoldCommand { get; }
        ICommand MuteMicrophoneCommand { get; }
        ICommand MuteCameraCommand { get; }
        ICommand ToggleKeypadCommand { get; }
        ICommand ToggleSpeakerCommand { get; }
        ICommand TransferCommand { get; }
        ICommand UnlockDoorCommand { get; }
    }
}
