namespace Lantedor.Workspace.Components.Maps.Views;

/// <summary>
/// A view whose pin can be circled by a halo (e.g. an input in alarm).
/// </summary>
public interface IHaloMapObjectView : IMapObjectView
{
    bool HaloVisible { get; set; }
}
