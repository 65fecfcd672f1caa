namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Opens the links of the application's own scheme.
    /// </summary>
    public interface ILinkHandlerService
    {
        /// <summary>
        /// Handles <paramref name="link"/>, or keeps it for later while no user is signed in.
        /// </summary>
        Task HandleLinkAsync(string link);

        /// <summary>
        /// Handles the link kept while no user was signed in, if any.
        /// </summary>
        Task ProcessSavedLinkAsync();
    }
}
