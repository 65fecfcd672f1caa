using Lantedor.Mobile.Core.Commands;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Shows alerts, action sheets and input prompts over the current page.
    /// </summary>
    public interface IPageDialogService
    {
        /// <summary>
        /// Shows an alert with a single button.
        /// </summary>
        Task DisplayAlertAsync(string title, string message, string button);

        /// <summary>
        /// Shows an alert with an accept and a cancel button; true when accepted.
        /// </summary>
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);

        /// <summary>
        /// Shows an action sheet and returns the text of the chosen button (the cancel text when
        /// cancelled).
        /// </summary>
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);

        /// <summary>
        /// Shows an action sheet of commands and executes the chosen one; cancel executes nothing.
        /// </summary>
        Task DisplayActionSheetAsync(string title, string cancelButton, ExtendedCommand destroyCommand, IEnumerable<ExtendedCommand> otherCommands);

        /// <summary>
        /// Asks the user for a line of text, starting from <paramref name="text"/>. Cancelling
        /// throws <see cref="TaskCanceledException"/>.
        /// </summary>
        Task<string> ShowInputDialog(string title, string text, string acceptLabel, string cancelLabel, int maxLength = -1);
    }
}
