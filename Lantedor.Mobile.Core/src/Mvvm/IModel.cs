namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Model behind a <see cref="ViewModelBase{TModel}"/>: it is paused while the app is in the
    /// background and resumed when it comes back.
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// Called when the app goes to the background.
        /// </summary>
        void Pause();

        /// <summary>
        /// Called when the app comes back to the foreground.
        /// </summary>
        void Resume();
    }
}
