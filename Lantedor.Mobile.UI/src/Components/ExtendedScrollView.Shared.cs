/*
 * ScrollView subclass that adds a bindable ScrollEnabled flag, which is true by default and bound
 * one-way. The class only stores the value; reads and writes go through GetValue and SetValue, so
 * bindings see each change.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Components;

public class ExtendedScrollView : ScrollView
{
    public static readonly BindableProperty ScrollEnabledProperty = BindableProperty.Create(nameof(ScrollEnabled),
                                                                                            typeof(bool),
                                                                                            typeof(ExtendedScrollView),
                                                                                            true,
                                                                                            BindingMode.OneWay);

    public bool ScrollEnabled
    {
        get => (bool)GetValue(ScrollEnabledProperty);
        set => SetValue(ScrollEnabledProperty, value);
    }
}
