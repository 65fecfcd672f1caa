/*
 * Widget view built from XAML markup, paired by attribute with ContactWidgetViewModel.
 */
namespace Lantedor.Mobile.Sipelia.Widgets;

[Lantedor.Mobile.Core.Mvvm.AttachedViewModel(typeof(ContactWidgetViewModel))]
public partial class ContactWidget : global::Lantedor.Mobile.Windows.Controls.Widgets.Views.Widget
{
    public ContactWidget()
    {
        // Loads the XAML-defined content; named elements exist only after this runs.
        InitializeComponent();
    }
}
