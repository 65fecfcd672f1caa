namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Object that must release its resources and subscriptions when its page or view goes away.
    /// </summary>
    public interface IDestructible
    {
        /// <summary>
        /// Releases the object's resources and subscriptions.
        /// </summary>
        void Destroy();
    }
}
