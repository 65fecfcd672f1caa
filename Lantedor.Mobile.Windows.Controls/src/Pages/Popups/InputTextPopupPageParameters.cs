using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Windows.Controls.Pages.Popups;

/// <summary>
/// Parameters of the <see cref="InputTextPopupPage"/>; its task completes with the confirmed
/// text, or null when the popup is cancelled.
/// </summary>
public sealed class InputTextPopupPageParameters : TaskCompletionNavigationParameters<string>
{
    /// <summary>
    /// Gets or sets the text shown above the editor.
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// Gets or sets the text of the confirmation button.
    /// </summary>
    public string ConfirmationText { get; set; }

    /// <summary>
    /// Gets or sets the most characters the editor accepts.
    /// </summary>
    public int MaxLength { get; set; } = int.MaxValue;

    /// <summary>
    /// Gets or sets the check the text must pass before it can be confirmed; any text can be
    /// confirmed when null.
    /// </summary>
    public Func<string, bool> ValidationFunction { get; set; }
}
