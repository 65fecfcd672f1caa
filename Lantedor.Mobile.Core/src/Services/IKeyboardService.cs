namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Tells when the on-screen keyboard shows. The platform head registers the implementation.
    /// </summary>
    public interface IKeyboardService
    {
        /// <summary>
        /// Raised when the keyboard is about to show.
        /// </summary>
        event EventHandler KeyboardWillShow;

        /// <summary>
        /// Raised once the keyboard is shown.
        /// </summary>
        event EventHandler KeyboardShowed;

        /// <summary>
        /// Raised with the keyboard's new height (0 when hidden).
        /// </summary>
        event EventHandler<float> KeyboardSizeChanged;

        /// <summary>
        /// Hides the keyboard if it shows.
        /// </summary>
        void HideKeyboard();
    }
}
