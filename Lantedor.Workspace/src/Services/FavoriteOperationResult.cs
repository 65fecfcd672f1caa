namespace Lantedor.Workspace.Services;

/// <summary>
/// How a change of the user's favorites went.
/// </summary>
public enum FavoriteOperationResult
{
    Success,

    /// <summary>
    /// The favorites kept changing on the server while they were being updated.
    /// </summary>
    MaxRetries,

    /// <summary>
    /// The change would go beyond the number of favorites a user may have.
    /// </summary>
    ExceededMaxFavorites,

    Failure,
}
