/*
 * Returns a new default DoorTileBuildOptions on every call and ignores the builder context.
 */
using Lantedor.Mobile.AccessControl.Controls;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.AccessControl.Services;

public sealed class DoorTileBuildOptionsFactory : IDoorTileBuildOptionsFactory
{
    public DoorTileBuildOptions CreateFrom(ITileViewModelBuilderContext tileViewModelBuilderContext)
    {
        var result = new DoorTileBuildOptions();

        return result;
    }
}
