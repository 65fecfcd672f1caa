/*
 * Extends the compatibility view-cell renderer with mappings for visibility, background colour and
 * clickability. GetCellCore keeps the Android view it builds. The renderer-level map methods pass
 * only extended renderers and cells on to typed overloads, which change that stored view. As a
 * result, the typed overloads need GetCellCore to have run first.
 */
using Android.Content;
using Android.Views;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Platform;
using Android.Widget;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Handlers;

public class ExtendedViewCellHandler : ViewCellRenderer
{
    private Android.Views.View? _view;

    static ExtendedViewCellHandler()
    {
        // These entries go into the renderer's static Mapper, so they are registered once for the
        // type rather than per instance.
        Mapper.Add("IsVisible", MapIsVisible);
        Mapper.Add("BackgroundColor", MapBackgroundColor);
        Mapper.Add("IsClickable", MapIsClickable);
    }

    public static void MapIsVisible(CellRenderer renderer, Cell view)
    {
        // Any other renderer or cell type is ignored, so the mappings have no effect outside this
        // handler.
        if (renderer is not ExtendedViewCellHandler handler || view is not ExtendedViewCell viewCell)
        {
            return;
        }

        MapIsVisible(handler, viewCell);
    }

    public static void MapBackgroundColor(CellRenderer renderer, Cell view)
    {
        if (renderer is not ExtendedViewCellHandler handler || view is not ExtendedViewCell extendedViewCell)
        {
            return;
        }

        MapBackgroundColor(handler, extendedViewCell);
    }

    public static void MapIsClickable(CellRenderer renderer, Cell view)
    {
        if (renderer is not ExtendedViewCellHandler handler ||
            view is not ExtendedViewCell extendedViewCell)
        {
            return;
        }

        MapIsClickable(handler, extendedViewCell);
    }

    protected override Android.Views.View GetCellCore(Cell item, Android.Views.View convertView, ViewGroup parent, Context context)
    {
        // Keeps the most recent view, so the map methods act on the last cell this renderer
        // produced.
        _view = base.GetCellCore(item, convertView, parent, context);
        return _view;
    }

    public static void MapIsVisible(ExtendedViewCellHandler handler, ExtendedViewCell view)
    {
        // Gone, unlike Invisible, also frees the space the cell took up in the list.
        handler._view.Visibility = view.IsVisible ? ViewStates.Visible : ViewStates.Gone;
    }

    public static void MapBackgroundColor(ExtendedViewCellHandler handler, ExtendedViewCell view)
    {
        // A null colour leaves the current background in place.
        if (view.BackgroundColor is null)
        {
            return;
        }

        handler._view.SetBackgroundColor((Android.Graphics.Color)view.BackgroundColor.ToPlatform());
    }

    public static void MapIsClickable(ExtendedViewCellHandler handler, ExtendedViewCell extendedViewCell)
    {
        handler._view.Clickable = extendedViewCell.IsClickable ? false : true;
    }
}
