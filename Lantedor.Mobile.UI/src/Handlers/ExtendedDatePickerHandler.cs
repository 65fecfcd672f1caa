/*
 * Keeps a reference to the Android date dialog that the base handler builds and sends its DateSet
 * event back to the ExtendedDatePicker. CreateDatePickerDialog stores the dialog, ConnectHandler
 * subscribes to it, and DisconnectHandler unsubscribes and drops it. BorderColor is mapped to a
 * background tint.
 */
using Android.App;
using CommunityToolkit.Diagnostics;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.UI.Handlers;

public class ExtendedDatePickerHandler : DatePickerHandler
{
    private DatePickerDialog? _datePickerDialog;

    private static readonly PropertyMapper<ExtendedDatePicker, ExtendedDatePickerHandler> PropertyMapper = new(Mapper)
    {
        ["BorderColor"] = MapBorderColor,
    };

    public ExtendedDatePickerHandler() : base(PropertyMapper)
    {
    }

    protected override void ConnectHandler(MauiDatePicker platformView)
    {
        base.ConnectHandler(platformView);
        // Throws unless CreateDatePickerDialog has already stored a dialog by this point.
        Guard.IsNotNull(_datePickerDialog, nameof(_datePickerDialog));
        _datePickerDialog.DateSet += OnDateSet;
    }

    protected override void DisconnectHandler(MauiDatePicker platformView)
    {
        if (_datePickerDialog is not null)
        {
            _datePickerDialog.DateSet -= OnDateSet;
            _datePickerDialog = null;
        }

        base.DisconnectHandler(platformView);
    }

    public static void MapBorderColor(ExtendedDatePickerHandler handler, ExtendedDatePicker view)
    {
        handler.PlatformView.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(view.BorderColor.ToPlatform());
        // The text size is also set here, so it is reapplied each time BorderColor is mapped.
        handler.PlatformView.TextSize = 14f;
    }

    protected override DatePickerDialog CreateDatePickerDialog(int year, int month, int day)
    {
        _datePickerDialog = base.CreateDatePickerDialog(year, month, day);

        return _datePickerDialog;
    }

    /// <summary>
    /// Writes the picked date to the view first, so handlers of the view's own event read the new
    /// value.
    /// </summary>
    private void OnDateSet(object? sender, DatePickerDialog.DateSetEventArgs e)
    {
        ((ExtendedDatePicker)VirtualView).Date = e.Date;
        ((ExtendedDatePicker)VirtualView).InvokeDateSet();
    }
}
