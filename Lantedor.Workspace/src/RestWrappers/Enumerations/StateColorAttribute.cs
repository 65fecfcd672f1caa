namespace Lantedor.Workspace.RestWrappers.Enumerations;

/// <summary>
/// Ties a state to the id of its colour in the map's state colours, with the colour used when the
/// map defines none.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public sealed class StateColorAttribute : Attribute
{
    /// <summary>
    /// Initializes a new instance of the <see cref="StateColorAttribute"/> class.
    /// </summary>
    public StateColorAttribute(int id, string defaultColor = null)
    {
        Id = id;
        DefaultColor = defaultColor;
    }

    /// <summary>
    /// Gets the id of the state colour.
    /// </summary>
    public int Id { get; }

    /// <summary>
    /// Gets the colour (#RRGGBB) used when the map has no colour for the state, or null.
    /// </summary>
    public string DefaultColor { get; }
}
