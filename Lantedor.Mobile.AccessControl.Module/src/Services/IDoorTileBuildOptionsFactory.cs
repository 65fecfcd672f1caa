using Lantedor.Mobile.AccessControl.Controls;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.AccessControl.Services
{
    /// <summary>
    /// Factory to construct <see cref="DoorTileBuildOptions"/> from tile builder context.
    /// </summary>
    public interface IDoorTileBuildOptionsFactory
    {
        /// <summary>
        /// Creates <see cref="DoorTileBuildOptions"/> from tile view model builder context.
        /// </summary>
        /// <param name="tileViewModelBuilderContext">Tile view model builder context.</param>
        /// <returns>The constructed <see cref="DoorTileBuildOptions"/>.</returns>
        DoorTileBuildOptions CreateFrom(ITileViewModelBuilderContext tileViewModelBuilderContext);
    }
}
