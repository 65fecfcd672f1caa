/*
 * A MAUI content page whose constructor only loads its XAML-declared layout.
 */
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Application.Pages.Views
{
    public partial class DiagnosticsPage : ContentPage
    {
        public DiagnosticsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
