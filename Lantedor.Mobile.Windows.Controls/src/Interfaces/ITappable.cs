using System.Windows.Input;

namespace Lantedor.Mobile.Windows.Controls.Interfaces;

/// <summary>
/// Something that runs a command when tapped.
/// </summary>
public interface ITappable
{
    ICommand TappedCommand { get; }
}
