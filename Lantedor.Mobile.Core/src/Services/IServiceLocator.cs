namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Finds the services registered in the application's container.
    /// </summary>
    public interface IServiceLocator
    {
        /// <summary>
        /// Gets every service registered as <typeparamref name="T"/>, in registration order.
        /// </summary>
        IEnumerable<T> LocateAll<T>(LocateBehavior behavior = LocateBehavior.All);
    }
}
