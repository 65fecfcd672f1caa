namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// The number shown on the application's icon. The platform head provides it.
    /// </summary>
    public interface IBadgeService
    {
        /// <summary>
        /// Shows <paramref name="count"/> on the icon; 0 removes the number.
        /// </summary>
        void SetBadge(int count);
    }
}
