/*
 * Maps the image's TintColor onto an Android colour filter, or removes the filter when the colour
 * is transparent.
 */
using Android.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Handlers;

public class ExtendedImageHandler : ImageHandler
{
    private static readonly PropertyMapper<ExtendedImage, ExtendedImageHandler> ExtendedImagePropertyMapper =
    new(Mapper)
    {
        ["TintColor"] = MapTintColor
    };

    public ExtendedImageHandler() : base(ExtendedImagePropertyMapper)
    {
    }

    public static void MapTintColor(ExtendedImageHandler handler, ExtendedImage view)
    {
        SetTint(handler, view);
    }

    static void SetTint(ExtendedImageHandler handler, ExtendedImage view)
    {
        if (Equals(view.TintColor, Colors.Transparent))
        {
            handler.PlatformView!.ClearColorFilter();
        }
        else handler.PlatformView!.SetColorFilter(view.TintColor!.ToPlatform(), PorterDuff.Mode.Multiply!);
    }
}
