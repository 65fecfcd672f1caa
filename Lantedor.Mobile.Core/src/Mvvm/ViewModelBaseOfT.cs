using System.ComponentModel;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// View model over a model of type <typeparamref name="TModel"/>, taken from the application's
    /// container. A change of a model property is raised as a change of the view model property of
    /// the same name (see <see cref="OnModelPropertyChanged"/>); the model is paused while the app
    /// is in the background and disposed with the view model.
    /// </summary>
    public abstract class ViewModelBase<TModel> : ViewModelBase where TModel : class, IModel
    {
        private readonly AppLifeCycleEvent _appLifeCycleEvent;

        protected ViewModelBase(AppLifeCycleEvent appLifeCycleEvent, ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            Model = InstanceResolver.Resolve<TModel>();
            if (Model is INotifyPropertyChanged notifyingModel)
            {
                notifyingModel.PropertyChanged += OnModelPropertyChanged;
            }

            _appLifeCycleEvent = appLifeCycleEvent;
            _appLifeCycleEvent?.Subscribe(OnAppLifeCycleEvent);
        }

        /// <summary>
        /// The model.
        /// </summary>
        protected TModel Model { get; private set; }

        /// <summary>
        /// Called when a property of the model changed; raises the view model property of the same name.
        /// </summary>
        protected virtual void OnModelPropertyChanged(string propertyName) => RaisePropertyChanged(propertyName);

        /// <summary>
        /// Called when the app goes to the background; pauses the model.
        /// </summary>
        protected virtual void OnSleep() => Model?.Pause();

        /// <summary>
        /// Called when the app comes back to the foreground; resumes the model.
        /// </summary>
        protected virtual void OnResume() => Model?.Resume();

        /// <inheritdoc />
        protected override void Destroy(bool destroying)
        {
            if (destroying)
            {
                _appLifeCycleEvent?.Unsubscribe();
                if (Model is INotifyPropertyChanged notifyingModel)
                {
                    notifyingModel.PropertyChanged -= OnModelPropertyChanged;
                }

                (Model as IDisposable)?.Dispose();
            }

            base.Destroy(destroying);
        }

        private void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e) => OnModelPropertyChanged(e.PropertyName);

        private void OnAppLifeCycleEvent(AppLifeCycleStep step)
        {
            if (step == AppLifeCycleStep.Sleep)
            {
                OnSleep();
            }
            else
            {
                OnResume();
            }
        }
    }
}
