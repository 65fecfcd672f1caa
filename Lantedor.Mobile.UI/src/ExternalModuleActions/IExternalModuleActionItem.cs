using System.ComponentModel;
using System.Windows.Input;
using Lantedor.Client.Enums;

namespace Lantedor.Mobile.UI.ExternalModuleActions;

/// <summary>
/// Represents an external module action item that defines a common contract for actions
/// which can be displayed in the external tools menu.
/// </summary>
public interface IExternalModuleActionItem : IDisposable, INotifyPropertyChanged
{
    /// <summary>
    /// The display text, colours and icon describe how the action button looks in the external
    /// tools menu.
    /// </summary>
    string DisplayText { get; }

    Color DisplayTextColor { get; }

    Icons? Icon { get; }

    Color IconColor { get; }

    Color BackgroundColor { get; }

    /// <summary>True if the ExternalModuleAction button will be enabled to be pressed, null if property not found on external action </summary>
    bool? IsEnable { get; }

    /// <summary>True if the ExternalModuleAction button will be displayed, null if property not found on external action </summary>
    bool? IsVisible { get; }

    /// <summary>
    /// Command that runs when the action is pressed.
    /// </summary>
    ICommand Command { get; }

    /// <summary>Only usable for Dictionary keys</summary>
    Guid? Id { get; }
}
