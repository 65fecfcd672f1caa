/*
 * Kinds of favorites editing that a favorites editor can be asked to perform.
 */
namespace Lantedor.Mobile.General.Services;

public enum FavoriteEditionType
{
    None,
    Entity,
}
