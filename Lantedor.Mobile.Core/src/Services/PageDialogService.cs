/*
 * Shows alerts, action sheets and text prompts over the page found by CurrentPage, which throws
 * when no window shows a page. The command-based action sheet uses each command's ToString text as
 * its button label. It maps the label that was picked back to a command and runs that command only
 * if it can still execute.
 */
using System.Windows.Input;
using Lantedor.Mobile.Core.Commands;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IPageDialogService"/> over the dialogs of the current MAUI page.
    /// </summary>
    public class PageDialogService : IPageDialogService
    {
        /// <summary>
        /// The page the dialogs are shown over: the top modal page, else the current page of the
        /// first window.
        /// </summary>
        protected virtual Page CurrentPage
        {
            get
            {
                var page = Microsoft.Maui.Controls.Application.Current?.Windows.FirstOrDefault()?.Page;
                if (page is null)
                {
                    throw new InvalidOperationException("No page is shown to display a dialog over.");
                }

                // When that page's navigation has a modal page open, the topmost one is used.
                var modal = page.Navigation?.ModalStack?.LastOrDefault();
                return modal ?? page;
            }
        }

        /// <inheritdoc />
        public Task DisplayAlertAsync(string title, string message, string button) =>
            CurrentPage.DisplayAlertAsync(title, message, button);

        /// <inheritdoc />
        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
            CurrentPage.DisplayAlertAsync(title, message, acceptButton, cancelButton);

        /// <inheritdoc />
        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) =>
            CurrentPage.DisplayActionSheetAsync(title, cancelButton, destroyButton, otherButtons);

        /// <inheritdoc />
        public async Task DisplayActionSheetAsync(string title, string cancelButton, ExtendedCommand destroyCommand, IEnumerable<ExtendedCommand> otherCommands)
        {
            // Only the actions that can run now are offered.
            var commands = (otherCommands ?? Enumerable.Empty<ExtendedCommand>()).Where(command => command is ICommand runnable && runnable.CanExecute(null)).ToList();
            // A null destroy command shows no destroy button.
            var choice = await DisplayActionSheetAsync(title, cancelButton, destroyCommand?.ToString(), commands.Select(command => command.ToString()).ToArray());
            // A dismissed sheet returns null; either that or the cancel label ends the call
            // without running anything.
            if (choice is null || choice == cancelButton)
            {
                return;
            }

            // The destroy command is matched first; if several commands share a label, the first
            // one in the list wins.
            var chosen = destroyCommand is not null && choice == destroyCommand.ToString()
                ? destroyCommand
                : commands.FirstOrDefault(command => command.ToString() == choice);
            // CanExecute is checked again because the command's state may have changed while the
            // sheet was open.
            if (chosen is ICommand command && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        /// <inheritdoc />
        public async Task<string> ShowInputDialog(string title, string text, string acceptLabel, string cancelLabel, int maxLength = -1)
        {
            // A null text opens the prompt empty, and maxLength is passed through unchanged, so -1
            // by default.
            var result = await CurrentPage.DisplayPromptAsync(title, null, acceptLabel, cancelLabel, maxLength: maxLength, initialValue: text ?? string.Empty);
            if (result is null)
            {
                // Cancelling the prompt surfaces as a TaskCanceledException rather than as a null
                // result, so callers must catch it.
                throw new TaskCanceledException("The input dialog was cancelled.");
            }

            return result;
        }
    }
}
