/*
 * Contract that turns a tile view-model builder context into camera tile build options, with
 * implementers also disposable.
 */
using Lantedor.Mobile.Video.Components;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.Video.Services;

public interface ICameraBuildOptionsFactory : IDisposable
{
    CameraTileBuildOptions CreateFrom(ITileViewModelBuilderContext tileViewModelBuilderContext);
}
