using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.Core.Mvvm
{
    /// <summary>
    /// Base of the view models of views and pages: busy state, title, navigation callbacks, screen
    /// orientation, commands and destruction.
    /// </summary>
    public abstract class ViewModelBase : Bindable, IViewModel
    {
        private readonly IDeviceDisplayInfoService _deviceDisplayInfoService;
        private bool _isBusy;
        private string _title;
        private bool _isLandscape;

        protected ViewModelBase(ICommandBuilder commandBuilder)
        {
            CommandBuilder = commandBuilder ?? throw new ArgumentNullException(nameof(commandBuilder));

            _deviceDisplayInfoService = TryResolve<IDeviceDisplayInfoService>();
            if (_deviceDisplayInfoService != null)
            {
                _isLandscape = IsLandscapeDisplay(_deviceDisplayInfoService.CurrentDisplayInfo);
                _deviceDisplayInfoService.DisplayInfoChanged += OnDisplayInfoChanged;
            }
        }

        /// <summary>
        /// Builder of this view model's commands.
        /// </summary>
        protected ICommandBuilder CommandBuilder { get; }

        /// <summary>
        /// True while the view model is doing work that the commands made by
        /// <see cref="CreateCommandThatObserveAndChangeIsBusy(Func{Task}, Func{bool})"/> must wait for.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        /// <summary>
        /// Title shown for the view.
        /// </summary>
        public string Title
        {
            get => _title;
            set => SetProperty(ref _title, value);
        }

        /// <summary>
        /// True when the screen is wider than high.
        /// </summary>
        public bool IsLandscape
        {
            get => _isLandscape;
            private set => SetProperty(ref _isLandscape, value);
        }

        /// <summary>
        /// True once <see cref="Destroy()"/> has run.
        /// </summary>
        public bool IsDestroyed { get; private set; }

        /// <inheritdoc />
        public virtual Task InitializeAsync(NavigationParameters parameters) => Task.CompletedTask;

        /// <inheritdoc />
        public virtual Task OnNavigatedTo(NavigationParameters parameters) => Task.CompletedTask;

        /// <inheritdoc />
        public virtual Task OnNavigatedFrom() => Task.CompletedTask;

        /// <inheritdoc />
        public virtual Task<bool> CanNavigateAsync(NavigationParameters parameters) => Task.FromResult(true);

        /// <summary>
        /// Called when the Android back button is pressed while the view is shown; returns true when
        /// the view model handled it, so the app does not navigate back.
        /// </summary>
        public virtual bool OnAndroidBackButtonPressed() => false;

        /// <summary>
        /// Called when the screen's size or orientation changes; updates <see cref="IsLandscape"/>.
        /// </summary>
        public virtual void OnDeviceDisplayInfoChanged(DisplayInfo displayInfo)
        {
            IsLandscape = IsLandscapeDisplay(displayInfo);
        }

        /// <inheritdoc />
        public void Destroy()
        {
            if (IsDestroyed)
            {
                return;
            }

            Destroy(true);
            IsDestroyed = true;
        }

        /// <summary>
        /// Releases the view model's resources and subscriptions; runs once, from <see cref="Destroy()"/>.
        /// </summary>
        protected virtual void Destroy(bool destroying)
        {
            if (destroying && _deviceDisplayInfoService != null)
            {
                _deviceDisplayInfoService.DisplayInfoChanged -= OnDisplayInfoChanged;
            }
        }

        /// <summary>
        /// Command that runs <paramref name="execute"/> when <paramref name="canExecute"/> allows it.
        /// </summary>
        protected IAsyncCommand CreateCommand(Func<Task> execute, Func<bool> canExecute = null) => CommandBuilder.Build(execute, canExecute);

        /// <inheritdoc cref="CreateCommand(Func{Task}, Func{bool})"/>
        protected IAsyncCommand CreateCommand(ICommandBuilder commandBuilder, Func<Task> execute, Func<bool> canExecute = null) => commandBuilder.Build(execute, canExecute);

        /// <inheritdoc cref="CreateCommand(Func{Task}, Func{bool})"/>
        protected IActionCommand CreateCommand(Action execute, Func<bool> canExecute = null) => CommandBuilder.Build(execute, canExecute);

        /// <inheritdoc cref="CreateCommand(Func{Task}, Func{bool})"/>
        protected IActionCommand CreateCommand(ICommandBuilder commandBuilder, Action execute, Func<bool> canExecute = null) => commandBuilder.Build(execute, canExecute);

        /// <inheritdoc cref="CreateCommand(Func{Task}, Func{bool})"/>
        protected IAsyncCommand<T> CreateCommand<T>(Func<T, Task> execute, Func<T, bool> canExecute = null) => CommandBuilder.Build(execute, canExecute);

        /// <inheritdoc cref="CreateCommand(Func{Task}, Func{bool})"/>
        protected IActionCommand<T> CreateCommand<T>(Action<T> execute, Func<T, bool> canExecute = null) => CommandBuilder.Build(execute, canExecute);

        /// <summary>
        /// Command that cannot execute while <see cref="IsBusy"/> is true and sets it while it runs,
        /// so the other such commands of the view model wait for it; <paramref name="canExecute"/>
        /// adds its own condition.
        /// </summary>
        protected IAsyncCommand CreateCommandThatObserveAndChangeIsBusy(Func<Task> execute, Func<bool> canExecute = null) =>
            CreateCommandThatObserveAndChangeIsBusy(CommandBuilder, execute, canExecute);

        /// <inheritdoc cref="CreateCommandThatObserveAndChangeIsBusy(Func{Task}, Func{bool})"/>
        protected IAsyncCommand CreateCommandThatObserveAndChangeIsBusy(ICommandBuilder commandBuilder, Func<Task> execute, Func<bool> canExecute = null) =>
            ObserveAndChangeIsBusy(commandBuilder).Build(execute, () => !IsBusy && (canExecute?.Invoke() ?? true));

        /// <inheritdoc cref="CreateCommandThatObserveAndChangeIsBusy(Func{Task}, Func{bool})"/>
        protected IActionCommand CreateCommandThatObserveAndChangeIsBusy(Action execute, Func<bool> canExecute = null) =>
            CreateCommandThatObserveAndChangeIsBusy(CommandBuilder, execute, canExecute);

        /// <inheritdoc cref="CreateCommandThatObserveAndChangeIsBusy(Func{Task}, Func{bool})"/>
        protected IActionCommand CreateCommandThatObserveAndChangeIsBusy(ICommandBuilder commandBuilder, Action execute, Func<bool> canExecute = null) =>
            ObserveAndChangeIsBusy(commandBuilder).Build(execute, () => !IsBusy && (canExecute?.Invoke() ?? true));

        /// <inheritdoc cref="CreateCommandThatObserveAndChangeIsBusy(Func{Task}, Func{bool})"/>
        protected IAsyncCommand<T> CreateCommandThatObserveAndChangeIsBusy<T>(Func<T, Task> execute, Func<T, bool> canExecute = null) =>
            CreateCommandThatObserveAndChangeIsBusy(CommandBuilder, execute, canExecute);

        /// <inheritdoc cref="CreateCommandThatObserveAndChangeIsBusy(Func{Task}, Func{bool})"/>
        protected IAsyncCommand<T> CreateCommandThatObserveAndChangeIsBusy<T>(ICommandBuilder commandBuilder, Func<T, Task> execute, Func<T, bool> canExecute = null) =>
            ObserveAndChangeIsBusy(commandBuilder).Build(execute, parameter => !IsBusy && (canExecute?.Invoke(parameter) ?? true));

        /// <inheritdoc cref="CreateCommandThatObserveAndChangeIsBusy(Func{Task}, Func{bool})"/>
        protected IActionCommand<T> CreateCommandThatObserveAndChangeIsBusy<T>(Action<T> execute, Func<T, bool> canExecute = null) =>
            CreateCommandThatObserveAndChangeIsBusy(CommandBuilder, execute, canExecute);

        /// <inheritdoc cref="CreateCommandThatObserveAndChangeIsBusy(Func{Task}, Func{bool})"/>
        protected IActionCommand<T> CreateCommandThatObserveAndChangeIsBusy<T>(ICommandBuilder commandBuilder, Action<T> execute, Func<T, bool> canExecute = null) =>
            ObserveAndChangeIsBusy(commandBuilder).Build(execute, parameter => !IsBusy && (canExecute?.Invoke(parameter) ?? true));

        /// <summary>
        /// Resolves <typeparamref name="T"/> from the application's container; null when it cannot be had.
        /// </summary>
        private protected static T TryResolve<T>() where T : class
        {
            try
            {
                return InstanceResolver.Resolve<T>();
            }
            catch (Exception)
            {
                return null;
            }
        }

        private ICommandBuilder ObserveAndChangeIsBusy(ICommandBuilder commandBuilder) =>
            (commandBuilder ?? CommandBuilder)
                .ThatObservesProperty(() => IsBusy)
                .WithPreExecutionAction(() => IsBusy = true)
                .WithPostExecutionAction(() => IsBusy = false);

        private void OnDisplayInfoChanged(object sender, DisplayInfo displayInfo) => OnDeviceDisplayInfoChanged(displayInfo);

        private static bool IsLandscapeDisplay(DisplayInfo displayInfo) =>
            displayInfo.Orientation == DisplayOrientation.Landscape || (displayInfo.Orientation == DisplayOrientation.Unknown && displayInfo.Width > displayInfo.Height);
    }
}
