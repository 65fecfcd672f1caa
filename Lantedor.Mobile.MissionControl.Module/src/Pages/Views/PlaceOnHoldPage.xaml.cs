/*
 * Defines a MAUI content page whose layout is built from XAML by the constructor, plus a string
 * identifier shared by every instance.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Lantedor.Resources;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Workspace.Data;

namespace Lantedor.Mobile.MissionControl.Pages.Views
{
    public partial class PlaceOnHoldPage : ContentPage
    {
        public PlaceOnHoldPage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }

        /// <summary>
        /// Static, so one value serves all instances and needs no page.
        /// </summary>
        public static string PageId = "{7b56d666-cb11-4bf5-bac3-08d74bcadd8e}";
    }
}
