/*
 * Holds a culture name as a two-way bindable property, so bound views can both read and update it.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Resources.Bindings;

/// <summary>
/// Bindable source holding the culture used for the application's bindings.
/// </summary>
internal sealed class BindingSource : BindableObject
{
    public ImageSource ImageSource { get; set; }
    private const string DefaultCulture = "en";
    /// <summary>
    /// Private, so callers reach the value only through Culture; the trailing nulls register no
    /// validation or change callbacks.
    /// </summary>
    private static readonly BindableProperty CultureProperty
        = BindableProperty.Create(
            nameof(Culture),
            typeof(string),
            typeof(BindingSource), DefaultCulture, BindingMode.TwoWay, null, null, null);

    public string Culture
    {
        get => (string)GetValue(CultureProperty);
        set => SetValue(CultureProperty, value);
    }

}
