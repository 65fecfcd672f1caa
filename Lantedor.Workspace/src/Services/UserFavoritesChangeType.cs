/*
 * Tells whether the favorites in a change event were added or removed.
 */
namespace Lantedor.Workspace.Services;

public enum UserFavoritesChangeType
{
    Added,
    Removed,
}
