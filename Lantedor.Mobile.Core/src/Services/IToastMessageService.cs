namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Shows a brief message over the current screen (a toast). The platform head registers the
    /// implementation.
    /// </summary>
    public interface IToastMessageService
    {
        /// <summary>
        /// Shows the message for a short time.
        /// </summary>
        void DisplayShortToast(string message);

        /// <summary>
        /// Shows the message for a long time.
        /// </summary>
        void DisplayLongToast(string message);
    }
}
