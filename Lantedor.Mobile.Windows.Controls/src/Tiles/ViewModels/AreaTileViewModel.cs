using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Windows.Controls.Tiles.ViewModels;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Tiles.ViewModels
{
    /// <summary>
    /// ViewModel for an area tile. It handles all actions captured from an tile.
    /// </summary>
    public sealed class AreaTileViewModel : EntityTileViewModel
    {
        #region Fields

        private readonly INavigationService _navigationService;

        #endregion Fields

        #region Properties
        /// <summary>
        /// Gets or sets the area that the tile view displays
        /// </summary>
        public AreaItem Area { get; set; }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="AreaTileViewModel"/> class.
        /// </summary>
        /// <param name="entity">the area entity</param>
        /// <param name="navigationService"></param>
        /// <param name="commandBuilder"></param>
        public AreaTileViewModel(IEntity entity, INavigationService navigationService, ICommandBuilder commandBuilder)
            : base(commandBuilder)
        {
            // The entity is always wrapped, even when it is not an area, so Entity is never null
            // after construction.
            _navigationService = navigationService;
            // Area can be null because of late binding. For example, if inside an area, we open an area tile that contains a child area.
            // This first area will navigate to a new area view with that child as an input. Then, here, we are trying to cast an object of type IAreaEntity that is currently located as a map point to AreaItemViewModel. 
            Area = new AreaItem(entity);
        }

        /// <summary>
        /// Gets the area entity on which the tile is based.
        /// </summary>
        public override EntityItem Entity =>
            Area;

        /// <summary>
        /// Performs the commands required when the user lets go of a tile.
        /// </summary>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "we want to catch them all")]
        protected override async Task TappedAsync()
        {
            try
            {
                // Navigation happens only when the wrapped entity really is an area; other
                // entities fall through to the base tap handling.
                if (Entity.Entity is IAreaEntity area)
                {
                    // A tap while another navigation is running is ignored instead of queuing a
                    // second page.
                    if (!_navigationService.IsNavigating)
                    {
                        Application.Current.Trace("Debug", "ExecuteTappedCommand on area tile");

                        // The new page is rooted at the tapped area, so it lists that area's
                        // children.
                        var tilePageParameters = new TilesParameters()
                        {
                            RootEntityId = area.Id,
                            RootEntityName = area.Name,

                        };

                        await _navigationService.NavigateAsync(Mobile.Interfaces.Pages.Tiles.Id, tilePageParameters);
                    }
                }

                // The base handler still runs after navigation so the tap callback sees the entity
                // as well.
                await base.TappedAsync();
            }
            catch (System.Exception ex)
            {
                // Any failure is only traced, so a tap never throws out of the command.
                Application.Current.Trace("An error has occurred while tapping area tile", ex, this);
            }
        }
    }
}
