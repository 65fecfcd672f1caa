using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Mvvm.Attributes;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Tiles;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Lantedor.Mobile.Windows.Controls.Data;

namespace Lantedor.Mobile.Windows.Controls.Tiles
{
    /// <summary>
    /// Interface for Entity style view models.
    /// </summary>
    /// <seealso cref="Lantedor.Mobile.Windows.Controls.Tiles.IEntityTileViewModel" />
    public abstract class EntityTileViewModel : ViewModelBase, IEntityTileViewModel
    {
        #region Fields

        private bool _isAppearing;

        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the, if applicable, entity item for the tile.
        /// </summary>
        public abstract EntityItem Entity
        {
            get;
        }

        /// <summary>
        /// Gets or sets the entity security status.
        /// </summary>
        public EntityPrivilegeData Privileges
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the name used to sort the tile.
        /// </summary>
        public string SortingName => Entity?.Name ?? string.Empty;

        /// <summary>
        /// Gets the priority used to sort the tile.
        /// </summary>
        public int SortingPriority => 1;

        /// <summary>
        /// Gets or sets the callback invoked with the tile's entity when the tile is tapped.
        /// </summary>
        public Func<object, Task> OnTappedCallback
        {
            get;
            set;
        }

        #endregion Properties

        #region Commands

        /// <summary>
        /// Gets the command associated with tapping a tile.
        /// </summary>
        [NotifyCanExecuteChanged]
        public IAsyncCommand<TouchArgs> TappedCommand
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets a value indicating whether the tapped command is being executed.
        /// </summary>
        /// <returns>True if the tapped command is running.</returns>
        public bool IsTappedCommandExecuting
        {
            get;
            private set;
        }
        #endregion Commands

        /// <summary>
        /// Initializes a new instance of the <see cref="EntityTileViewModel"/> class.
        /// </summary>
        /// <param name="commandBuilder"></param>
        protected EntityTileViewModel(ICommandBuilder commandBuilder) : base(commandBuilder)
        {
            // The flag is raised before and lowered after each run, and the can-execute check
            // reads it, so a second tap is rejected until the first one finishes.
            TappedCommand = commandBuilder.WithPreExecutionAction(() => IsTappedCommandExecuting = true).
                WithPostExecutionAction(() => IsTappedCommandExecuting = false).
                Build<TouchArgs>(OnTappedCommandExecuteAsync, _ => !IsTappedCommandExecuting);
        }

        #region Commands

        /// <summary>
        /// Tells the subclasses to implement what happens when a user taps a tile. To refresh the tile, call <see cref="ViewModelBase.State"/> and <see cref="IRefreshable.Refresh" /> when all is finished.
        /// </summary>
        /// <returns>Nothing</returns>
        protected virtual Task TappedAsync()
        {
            if (Entity != null)
            {
                // The callback receives the underlying entity, not the EntityItem wrapper, and its
                // task is not awaited.
                OnTappedCallback?.Invoke(Entity.Entity);
            }

            return Task.FromResult(true);
        }

        #endregion Commands

        #region ViewModelBase

        /// <inheritdoc/>
        public Task OnAppearingAsync()
        {
            // Appearing and disappearing are guarded by one flag so repeated notifications run
            // each hook only once per transition.
            if (_isAppearing)
            {
                return Task.CompletedTask;
            }

            _isAppearing = true;
            return DoOnAppearingAsync();
        }

        /// <summary>
        /// The view model will perform its action when the view is appearing.
        /// </summary>
        /// <returns>
        /// <see cref="IAsyncActionable"/>
        /// </returns>
        protected virtual Task DoOnAppearingAsync()
        {
            return Task.CompletedTask;
        }

        /// <inheritdoc/>
        public Task OnDisappearingAsync()
        {
            if (!_isAppearing)
            {
                return Task.CompletedTask;
            }

            // The flag is cleared before the hook runs, so the next appearing is accepted even if
            // this hook fails.
            _isAppearing = false;
            return DoOnDisappearingAsync();
        }

        /// <summary>
        /// The view model will perform its action when the view is disappearing.
        /// </summary>
        /// <returns><see cref="IAsyncActionable"/></returns>
        protected virtual Task DoOnDisappearingAsync()
        {
            return Task.CompletedTask;
        }

        #endregion ViewModelBase

        #region ITileViewModel Members

        /// <inheritdoc/>
        public virtual bool IsTileViewData(object tileViewData)
        {
            // Tile can have either Camera tile data or IEntity tile data.
            if (tileViewData is IEntity entity)
            {
                // Matches on entity Id only; a tile without an entity never matches.
                return entity.Id == Entity?.Entity.Id;
            }

            return false;
        }

        #endregion ITileViewModel Members

        #region Private Methods

        private Task OnTappedCommandExecuteAsync(TouchArgs _) => TappedAsync();

        #endregion Private Methods
    }
}
