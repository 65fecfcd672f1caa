/*
 * Turns a tile view model builder context into build options for an intrusion area tile.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.IntrusionDetection.Controls;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.IntrusionDetection.Services
{
    public interface IIntrusionAreaBuildOptionsFactory
    {
        IntrusionAreaTileBuildOptions CreateFrom(ITileViewModelBuilderContext tileViewModelBuilderContext);
    }
}
