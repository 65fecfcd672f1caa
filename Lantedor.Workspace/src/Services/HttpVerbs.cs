namespace Lantedor.Workspace.Services;

/// <summary>
/// The HTTP methods of the requests sent to a plug-in role's API.
/// </summary>
public enum HttpVerbs
{
    Get,
    Post,
    Put,
    Delete,
}
