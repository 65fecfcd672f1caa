/*
 * A MAUI page with no logic of its own; its constructor only loads the paired XAML layout.
 */
using Lantedor.Mobile.Core.Mvvm;

using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.Views;

public partial class EntityBrowserFiltersPage : ContentPage
{
    public EntityBrowserFiltersPage()
    {
        // Builds the controls declared in the XAML; named elements stay unset until this runs.
        InitializeComponent();
    }
}
