/*
 * Maps the time picker's BorderColor onto the tint of the Android view's background.
 */
using Android.App;
using CommunityToolkit.Diagnostics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Handlers;

public class ExtendedTimePickerHandler : TimePickerHandler
{
    private static readonly PropertyMapper<ExtendedTimePicker, ExtendedTimePickerHandler> PropertyMapper = new(Mapper)
    {
        ["BorderColor"] = MapBorderColorProperty,
    };

    public ExtendedTimePickerHandler() : base(PropertyMapper)
    {
    }

    protected override void ConnectHandler(MauiTimePicker platformView)
    {
        base.ConnectHandler(platformView);
    }

    private static void MapBorderColorProperty(ExtendedTimePickerHandler handler, ExtendedTimePicker timePicker)
    {
        // ValueOf builds a single-colour state list, so the tint is the same in every view state.
        handler.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(timePicker.BorderColor.ToPlatform());
    }
}
