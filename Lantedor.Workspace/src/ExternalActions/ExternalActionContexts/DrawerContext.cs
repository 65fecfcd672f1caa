namespace Lantedor.Workspace.ExternalActions.ExternalActionContexts;

/// <summary>
/// Context of the actions offered in an entity's drawer: the entity shown.
/// </summary>
public sealed class DrawerContext
{
    public Guid EntityId { get; set; }

    public string EntityName { get; set; }
}
