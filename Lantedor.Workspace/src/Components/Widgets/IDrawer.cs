namespace Lantedor.Workspace.Components.Widgets;

/// <summary>
/// Marks the view that shows the widgets of a drawer context.
/// </summary>
public interface IDrawer
{
}
