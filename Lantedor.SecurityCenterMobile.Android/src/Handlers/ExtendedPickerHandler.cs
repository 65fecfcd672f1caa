/*
 * Removes the native picker's default background by setting a transparent color and then a null
 * drawable, after the base handler has connected.
 */
using Android.Graphics.Drawables;
using Microsoft.Maui.Controls.Platform;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace Lantedor.SecurityCenterMobile.Android.Handlers;

internal sealed class ExtendedPickerHandler : PickerHandler
{
    protected override void ConnectHandler(Microsoft.Maui.Platform.MauiPicker platformView)
    {
        base.ConnectHandler(platformView);
        platformView.SetBackgroundColor(Colors.Transparent.ToPlatform());
        platformView.SetBackground((Drawable?)null);
    }
}
