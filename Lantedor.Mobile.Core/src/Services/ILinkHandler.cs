namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Handles the links of the application's own scheme whose path it knows; modules register
    /// theirs for aggregation.
    /// </summary>
    public interface ILinkHandler
    {
        /// <summary>
        /// Handles <paramref name="path"/> (the link's path without its leading '/'); false when it
        /// is not for this handler.
        /// </summary>
        Task<bool> TryHandleAsync(string path);
    }
}
