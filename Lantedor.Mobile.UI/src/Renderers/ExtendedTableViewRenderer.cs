/*
 * Android table renderer that hides list dividers and restyles section headers and custom cells.
 * The outer renderer clears the native divider and footer divider. It also supplies a nested model
 * renderer that does the per-row styling, keeping only the newest one and disposing the one it
 * replaces. Rows whose cell is exactly a TextCell are treated as headers: they are disabled and
 * recoloured from HeaderTextColor. ExtendedViewCell rows show a HeaderDividerColor separator only
 * when ShowSeparator is set.
 */
using Android.Views;
using Android.Widget;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Controls;

using Microsoft.Maui.Controls.Handlers.Compatibility;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Lantedor.Mobile.UI.Components;
using ListView = Android.Widget.ListView;
using View = Android.Views.View;

namespace Lantedor.Mobile.UI.Renderers;

sealed class ExtendedTableViewRenderer : TableViewRenderer
{
    #region Variables

    TableViewModelRenderer? _tableViewModelRenderer;

    #endregion

    #region Constructors

    public ExtendedTableViewRenderer(Android.Content.Context context) : base(context) { }

    #endregion

    #region Methods

    protected override void OnElementChanged(ElementChangedEventArgs<TableView> e)
    {
        base.OnElementChanged(e);
        if (e.NewElement == null)
            return;

        RefreshColors();
    }

    protected override TableViewModelRenderer GetModelRenderer(ListView listView, TableView view)
    {
        // Each call replaces the model renderer. Disposing the old one first keeps only one alive
        // per table.
        if (_tableViewModelRenderer != null)
        {
            _tableViewModelRenderer.Dispose();
        }
        _tableViewModelRenderer = new CustomHeaderTableViewModelRenderer(Context, listView, view);
        return _tableViewModelRenderer;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _tableViewModelRenderer?.Dispose();
            _tableViewModelRenderer = null;
        }
        base.Dispose(disposing);
    }

    void RefreshColors()
    {
        if (Control != null)
        {
            Control.Divider = new Android.Graphics.Drawables.ColorDrawable(
                Colors.Transparent.ToPlatform()
            );
            // A transparent divider with height 1 leaves a one-pixel gap between rows with no
            // visible line.
            Control.DividerHeight = 1;
            Control.SetFooterDividersEnabled(false);
        }
    }

    #endregion

    #region Classes

    class CustomHeaderTableViewModelRenderer : TableViewModelRenderer
    {
        #region Variables

        ExtendedTableView? _tableView;

        #endregion

        #region Constructors

        public CustomHeaderTableViewModelRenderer(
            Android.Content.Context? context,
            ListView listView,
            TableView view
        )
            : base(context, listView, view)
        {
            _tableView = view as ExtendedTableView;
        }

        #endregion

        #region Methods

        public override bool IsEnabled(int position)
        {
            Cell cell = GetCellForPosition(position);

            // The check compares exact types, so subclasses of TextCell count as ordinary cells.
            // Matching cells are reported as disabled, so the list does not treat them as
            // selectable.
            if (cell?.GetType() == typeof(TextCell))
            {
                return false;
            }
            else
            {
                // Positions that have no cell are reported as disabled.
                return cell?.IsEnabled ?? false;
            }
        }

        public override View? GetView(int position, View? convertView, ViewGroup? parent)
        {
            View? view = base.GetView(position, convertView, parent);
            // Without an ExtendedTableView there are no styling colours, so the row returns null
            // instead of the base view.
            if (_tableView == null)
                return null;

            Cell cell = GetCellForPosition(position);
            if (cell.GetType() == typeof(TextCell))
            {
                if (view is LinearLayout layout)
                {
                    // Walks the header layout the base renderer builds: the first child, then its
                    // second child, then that child's first TextView. Any mismatch leaves textView
                    // null and the colour unchanged.
                    TextView? textView =
                        (view as LinearLayout)?.GetChildAt(0) is LinearLayout header
                        && header.GetChildAt(1) is LinearLayout headerTextLayout
                        && headerTextLayout.GetChildAt(0) is TextView tv
                        ? tv
                        : null;
                    // The second child of the row layout is taken as the separator line.
                    View? separator = layout.GetChildAt(1);

                    if (textView != null)
                    {
                        textView.SetTextColor(_tableView.HeaderTextColor.ToPlatform());
                    }

                    if (separator == null)
                        return view;

                    // Specify a custom color
                    separator.SetBackgroundColor(Colors.Transparent.ToPlatform());
                }
            }
            else if (
                view is LinearLayout cellLayout
                && cell is ExtendedViewCell extendedViewCell
            )
            {
                // The same child position holds the cell separator. It gets the divider colour
                // only when ShowSeparator is set, and is transparent otherwise.
                cellLayout
                    .GetChildAt(1)
                    ?.SetBackgroundColor(
                        (
                            extendedViewCell.ShowSeparator
                                ? _tableView.HeaderDividerColor
                                : Colors.Transparent
                        ).ToPlatform()
                    );
            }

            return view;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing the table reference makes any later GetView call return null.
                _tableView = null;
            }
            base.Dispose(disposing);
        }

        #endregion
    }

    #endregion
}
