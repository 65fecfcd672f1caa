/*
 * Builds a MAUI widget whose view model is named by the attribute, loading its XAML and then
 * wiring the media list's item and footer templates.
 */
using Lantedor.Mobile.Core.Mvvm;
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.MissionControl.Widgets;
using Lantedor.Mobile.MissionControl.Widgets.ViewModels;
using Lantedor.Mobile.Windows.Controls.Widgets.Views;
using Microsoft.Maui.Controls;
using System.CodeDom.Compiler;

namespace Lantedor.Mobile.MissionControl.Widgets
{
    [AttachedViewModel(typeof(IncidentOverviewWidgetViewModel))]
	public partial class IncidentOverviewWidget : Widget
	{
        public IncidentOverviewWidget()
		{
            // This has to run first, because it is what assigns MediaCollectionView from the XAML;
            // touching the field before this call would throw.
            InitializeComponent();
            // The attached media row: one tile per document, and the add button after them.
            MediaCollectionView.ItemTemplate = new DataTemplate(LoadMediaItemTemplate);
            // The footer template is built once here, while the DataTemplate above calls its
            // factory each time it creates an item.
            MediaCollectionView.FooterTemplate = CreateAddMediaTemplate();
		}
	}
}
