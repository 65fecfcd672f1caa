/*
 * Contact list whose display can be limited to favorites.
 */
namespace Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces
{
    public interface IContactList
    {
        bool OnlyShowFavorites { get; set; }
    }
}
