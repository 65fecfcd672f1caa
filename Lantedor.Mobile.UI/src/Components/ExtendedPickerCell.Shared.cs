/*
 * A tappable cell that wraps an inner picker, _picker. Its bindable properties carry the label
 * text, arrow visibility, the list of values, the selected value and the right-hand font size.
 * ItemDisplayBinding goes straight through to the inner picker. On a tap, the picker is unfocused
 * if it already has focus and then focused again on the main thread. Any exception from that is
 * logged rather than thrown to the tap handler.
 */
using System.Collections;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.UI.Components;

public partial class ExtendedPickerCell : ContentView
{
    public static readonly BindableProperty IsArrowVisibleProperty = BindableProperty.Create(nameof(IsArrowVisible), typeof(bool), typeof(ExtendedPickerCell), true);

    public static readonly BindableProperty PickerValuesProperty = BindableProperty.Create(nameof(PickerValues), typeof(IList), typeof(ExtendedPickerCell));

    public static readonly BindableProperty RightFontSizeProperty = BindableProperty.Create(nameof(RightFontSize), typeof(double), typeof(ExtendedPickerCell), 14.0);

    public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(nameof(SelectedValue), typeof(object), typeof(ExtendedPickerCell));

    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(ExtendedPickerCell));

    private readonly IThreadService _threadService;
    private readonly ILogger _logger;

    public bool IsArrowVisible
    {
        get => (bool)GetValue(IsArrowVisibleProperty);
        set => SetValue(IsArrowVisibleProperty, value);
    }

    /// <summary>
    /// Not a bindable property: get and set go straight to _picker, and nothing is stored on this
    /// cell.
    /// </summary>
    public BindingBase ItemDisplayBinding
    {
        get => _picker.ItemDisplayBinding;
        set => _picker.ItemDisplayBinding = value;
    }

    public IList PickerValues
    {
        get => (IList)GetValue(PickerValuesProperty);
        set => SetValue(PickerValuesProperty, value);
    }

    public double RightFontSize
    {
        get => (double)GetValue(RightFontSizeProperty);
        set => SetValue(RightFontSizeProperty, value);
    }

    public object SelectedValue
    {
        get => GetValue(SelectedValueProperty);
        set => SetValue(SelectedValueProperty, value);
    }

    public string Text
    {
        get => (string)GetValue(TextProperty);
        set => SetValue(TextProperty, value);
    }

    public ExtendedPickerCell()
    {
        // Services come from the static resolver rather than constructor parameters, so the cell
        // keeps a parameterless constructor; the resolver must be ready before the cell is
        // created.
        _threadService = InstanceResolver.Resolve<IThreadService>();
        _logger        = InstanceResolver.Resolve<ILogger<ExtendedPickerCell>>();

        InitializeComponent();
    }

    private void RefocusPicker()
    {
        // If the picker already has focus, it is unfocused first so that each tap ends in a fresh
        // Focus call.
        if (_picker.IsFocused)
        {
            _picker.Unfocus();
        }

        _picker.Focus();
    }

    private void OnTapped(object sender, TappedEventArgs tappedEventArgs)
    {
        // The task is not awaited; the chained OnException passes any exception to the logger with
        // this message, and the handler returns at once.
        _threadService.InvokeOnMainThreadAsync(RefocusPicker)
                      .OnException(exception => _logger.LogError(exception, "Error while refocusing on picker"))
                      .FireAndForget();
    }
}
