namespace Lantedor.Workspace.Components.Widgets;

/// <summary>
/// A widget builder whose widget gathers several items of the same kind.
/// </summary>
public interface IMultipleItemsWidgetBuilder : IWidgetBuilder
{
    /// <summary>
    /// Gets the item types an existing widget of this builder can take in.
    /// </summary>
    List<Type> ManagedMultipleItemsTypes { get; }
}
