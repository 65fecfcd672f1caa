namespace Lantedor.Workspace.Components.Widgets;

/// <summary>
/// Identifiers of widget builders other code looks up.
/// </summary>
public static class WidgetBuildersId
{
    /// <summary>
    /// The builder that groups items of different types under one drawer.
    /// </summary>
    public static readonly Guid Composite = new("6F0C2E1B-5D3A-4C6E-9B1F-2A7D8E4C3B10");
}
