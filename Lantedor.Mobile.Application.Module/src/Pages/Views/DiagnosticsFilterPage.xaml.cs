/*
 * A MAUI content page whose constructor only loads its XAML-defined layout.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Views
{
    public partial class DiagnosticsFilterPage : ContentPage
    {
        public DiagnosticsFilterPage()
        {
            // Named XAML elements stay null until this call.
            InitializeComponent();
        }
    }
}
