namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Base of the models of <see cref="ViewModelBase{TModel}"/>.
    /// </summary>
    public abstract class ModelBase : Bindable, IModel, IDisposable
    {
        /// <summary>
        /// True once the model is disposed.
        /// </summary>
        protected bool IsDisposed { get; private set; }

        /// <inheritdoc />
        public void Pause() => OnPause();

        /// <inheritdoc />
        public void Resume() => OnResume();

        /// <summary>
        /// Tells the bindings that all the properties may have changed.
        /// </summary>
        public virtual void RaiseAllProperties() => RaisePropertyChanged(string.Empty);

        /// <inheritdoc />
        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            Dispose(true);
            IsDisposed = true;
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the model's resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Called when the app goes to the background.
        /// </summary>
        protected virtual void OnPause()
        {
        }

        /// <summary>
        /// Called when the app comes back to the foreground.
        /// </summary>
        protected virtual void OnResume()
        {
        }
    }
}
