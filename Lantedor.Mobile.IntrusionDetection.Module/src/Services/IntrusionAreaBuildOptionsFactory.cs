/*
 * Supplies tile build options for intrusion areas; the builder context is ignored and each call
 * returns new default options.
 */
using Lantedor.Mobile.IntrusionDetection.Controls;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Workspace.Components.Tiles;

namespace Lantedor.Mobile.IntrusionDetection.Services;

internal sealed class IntrusionAreaBuildOptionsFactory : IIntrusionAreaBuildOptionsFactory
{
    public IntrusionAreaTileBuildOptions CreateFrom(ITileViewModelBuilderContext tileViewModelBuilderContext) => new();
}
