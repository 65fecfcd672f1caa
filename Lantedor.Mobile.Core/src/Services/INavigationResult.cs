namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// The outcome of a navigation.
    /// </summary>
    public interface INavigationResult
    {
        /// <summary>
        /// Gets whether the navigation happened.
        /// </summary>
        bool Success { get; }

        /// <summary>
        /// Gets the exception that stopped the navigation, if any.
        /// </summary>
        Exception Exception { get; }
    }

    /// <summary>
    /// The outcome of a navigation to a page that gives back a value when it closes.
    /// </summary>
    public interface INavigationResult<out T> : INavigationResult
    {
        /// <summary>
        /// Gets the value the page gave back (the default when it closed without one).
        /// </summary>
        T Result { get; }
    }
}
