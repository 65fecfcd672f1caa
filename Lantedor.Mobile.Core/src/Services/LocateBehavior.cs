namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// How <see cref="IServiceLocator.LocateAll{T}"/> treats registrations it cannot resolve.
    /// </summary>
    public enum LocateBehavior
    {
        /// <summary>
        /// Every registration must resolve; a failure is thrown.
        /// </summary>
        All,

        /// <summary>
        /// Registrations that fail to resolve are left out.
        /// </summary>
        AllAllowNull,
    }
}
