/*
 * Carries what the searchable dropdown popup needs: a title, the items and optional starting
 * search text, with the base type supplying the completion source, typed as a success flag plus
 * the chosen item.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.AlprImageManager.Components.Popups.SearchableDropdownPopup;

public sealed class SearchableDropdownPopupParameters : TaskCompletionNavigationParameters<(bool success, object dropdownItem)>
{
    public SearchableDropdownPopupParameters(string title, IList<object> items, string initialSearchString = "")
    {
        HeaderTitle = title;
        Items = items;
        InitialSearchString = initialSearchString;
    }

    public string HeaderTitle { get; }

    public string InitialSearchString { get; }

    public IList<object> Items { get; }
}
