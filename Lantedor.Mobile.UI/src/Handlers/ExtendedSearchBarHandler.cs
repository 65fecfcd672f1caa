/*
 * Restyles the internal parts of the Android SearchView after the base handler connects. It finds
 * the plate, the magnifier icon and the text field by their resource ids, then makes the plate
 * transparent, tints or removes the icon, and sets the text size and vertical centring. Both
 * magnifier properties rerun the same icon update.
 */
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Google.Android.Material.TextField;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Lantedor.Mobile.UI.Components;
using Debug = System.Diagnostics.Debug;
using R = Resource;

namespace Lantedor.Mobile.UI.Handlers;

public class ExtendedSearchBarHandler : SearchBarHandler
{
    private static readonly PropertyMapper<ExtendedSearchBar, ExtendedSearchBarHandler> PropertyMapper = new(Mapper)
    {
        ["ShowMagnifyingGlass"] = MapShowMagnifyingGlass,
        ["MagnifyingGlassColor"] = MapMagnifyingGlassColor
    };

    public ExtendedSearchBarHandler() : base(PropertyMapper)
    {
    }

    protected override void ConnectHandler(SearchView platformView)
    {
        base.ConnectHandler(platformView);
        UpdateSearchPlate();
        UpdateSearchIcon();
        UpdateSearchBarLine();
    }

    #region private methods

    private void UpdateSearchPlate()
    {
        // Each lookup may return null, for example if no such child exists, so every step checks
        // before it changes anything.
        var searchPlate = PlatformView.FindViewById(R.Id.search_plate);

        if (searchPlate is not null)
        {
            searchPlate.SetBackgroundColor(Colors.Transparent.ToPlatform());
        }
    }

    private void UpdateSearchIcon()
    {
        if (VirtualView is ExtendedSearchBar searchBar)
        {
            var searchIcon = PlatformView.FindViewById(R.Id.search_mag_icon);
            // The icon is tinted only when it should show and really is an ImageView; otherwise it
            // is removed from its parent.
            if (searchBar.ShowMagnifyingGlass && searchIcon is ImageView imageView)
            {
                imageView.SetColorFilter(searchBar.MagnifyingGlassColor.ToPlatform(), PorterDuff.Mode.SrcIn);
            }
            else
            {
                searchIcon?.RemoveFromParent();
            }
        }
    }

    private void UpdateSearchBarLine()
    {
        if (VirtualView is ExtendedSearchBar searchBar)
        {
            var searchSourceText = PlatformView.FindViewById(R.Id.search_src_text);
            if (searchSourceText is not TextView searchTextView)
            {
                return;
            }

            // FontSize is read in scaled pixels, so it follows the user's system font scale.
            searchTextView.SetTextSize(Android.Util.ComplexUnitType.Sp, (float)searchBar.FontSize);

            if (searchTextView.LayoutParameters is LinearLayout.LayoutParams layoutParams)
            {
                layoutParams.Gravity = GravityFlags.CenterVertical;
                // The parameters are assigned back so that the new gravity takes effect in layout.
                searchTextView.LayoutParameters = layoutParams;
            }
        }
    }

    #endregion //private methods

    #region PropertyMapper Implementation

    public static void MapShowMagnifyingGlass(ExtendedSearchBarHandler handler, ExtendedSearchBar view)
    {
        handler.UpdateSearchIcon();
    }

    public static void MapMagnifyingGlassColor(ExtendedSearchBarHandler handler, ExtendedSearchBar view)
    {
        handler.UpdateSearchIcon();
    }

    #endregion PropertyMapper Implementation
}
