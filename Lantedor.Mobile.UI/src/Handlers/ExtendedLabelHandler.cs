/*
 * Applies the label's MaxLines to the Android text view and centres the text vertically.
 */
using AndroidX.AppCompat.Widget;
using Google.Android.Material.TextField;
using Microsoft.Maui;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Lantedor.Mobile.UI.Components;
using Android.Text;
using Android.Graphics;
using Android.Views;

namespace Lantedor.Mobile.UI.Handlers;

public class ExtendedLabelHandler : LabelHandler
{
    private static readonly PropertyMapper<ExtendedLabel, ExtendedLabelHandler> ExtendedLabelPropertyMapper = new(Mapper)
    {

    };

    public ExtendedLabelHandler() : base(ExtendedLabelPropertyMapper)
    {
    }

    static ExtendedLabelHandler()
    {
        ExtendedLabelPropertyMapper.AppendToMapping(
            nameof(ExtendedLabel.MaxLines), MapMaxLines);
    }

    private static void MapMaxLines(ExtendedLabelHandler handler, ExtendedLabel extendedLabel)
    {
        int labelMaxLines = extendedLabel.MaxLines;
        // A value of -1 leaves the line count unset. Values above 1 also ellipsize at the end; a
        // single line is cut without an ellipsis.
        if (labelMaxLines != -1)
        {
            handler.PlatformView.SetMaxLines(labelMaxLines);

            if (labelMaxLines > 1)
                handler.PlatformView.Ellipsize = TextUtils.TruncateAt.End;
        }

        // The OR keeps any horizontal gravity that is already set and adds only vertical centring.
        handler.PlatformView.Gravity |= GravityFlags.CenterVertical;
    }
}
