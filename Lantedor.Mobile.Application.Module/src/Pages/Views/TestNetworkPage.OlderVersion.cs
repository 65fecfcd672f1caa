/*
 * Builds a test screen whose controls are wired only through data bindings set up in the
 * constructor, so nothing shows real data until a BindingContext is assigned. Log lines come from
 * a list bound to a log collection, buttons are bound to landmark, geofence and network-check
 * commands, and a map and a switch share one tracking flag. Styling for the geofence options
 * control comes from a separate set of bindings.
 */
using Lantedor.Mobile.Application.Pages.ViewModels;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.UI;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Application.Pages.Views
{
    /// <summary>
    /// TestNetworkPage
    /// </summary>
    public partial class TestNetworkPage : ContentPage
    {
        #region Members
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="TestNetworkPage"/> class.
        /// </summary>
        public TestNetworkPage() : base()
        {
            // Must run first, because it creates the named controls that every following line
            // dereferences.
            InitializeComponent();

            // The template is set before ItemsSource is bound, so each log row is built from this
            // factory.
            _logListView.ItemTemplate = new DataTemplate(() =>
            {
                // A disabled cell keeps log rows from acting as selectable items.
                var cell = new ExtendedViewCell() { IsEnabled = false };

                Label label = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Label)),
                };
                // The "." path binds to the item itself, so each log entry appears as its own text
                // with no property lookup.
                label.SetBinding(Label.TextProperty, new Binding("."));
                label.TextColor = Colors.Yellow;

                cell.View = label;
                return cell;
            });

            // Each lambda is turned into a property path string, and a rename on the view model
            // then breaks the build instead of the binding silently failing.
            _buttonAddLandmark.SetBinding(ExtendedButton.CommandProperty, ((TestNetworkViewModelBase s) => s.AddLandmarkCommand).GetPropertyPath());
            _buttonAddWifiLandmark.SetBinding(ExtendedButton.CommandProperty, ((TestNetworkViewModelBase s) => s.AddWifiLandmarkCommand).GetPropertyPath());
            _buttonRemoveLandmarks.SetBinding(ExtendedButton.CommandProperty, ((TestNetworkViewModelBase s) => s.RemoveLandmarksCommand).GetPropertyPath());
            _buttonCheckNetwork.SetBinding(ExtendedButton.CommandProperty, ((TestNetworkViewModelBase s) => s.CheckNetworkCommand).GetPropertyPath());
            _buttonAddGeofence.SetBinding(ExtendedButton.CommandProperty, ((TestNetworkViewModelBase s) => s.AddGeofenceCommand).GetPropertyPath());
            _buttonRemoveGeofence.SetBinding(ExtendedButton.CommandProperty, ((TestNetworkViewModelBase s) => s.RemoveGeofenceCommand).GetPropertyPath());
            _buttonSyncGeofence.SetBinding(ExtendedButton.CommandProperty, ((TestNetworkViewModelBase s) => s.SyncGeofenceCommand).GetPropertyPath());
            // The map's user location, tracking flag and landmarks all follow the view model, so
            // the map holds no state of its own here.
            _mapControl.SetBinding(CustomMap.UserLocationProperty, ((TestNetworkViewModelBase s) => s.Coordinate).GetPropertyPath());
            _mapControl.SetBinding(CustomMap.UserTrackingProperty, ((TestNetworkViewModelBase s) => s.IsFollowingUserLocation).GetPropertyPath());
            _mapControl.SetBinding(CustomMap.LandmarksProperty, ((TestNetworkViewModelBase s) => s.Landmarks).GetPropertyPath());
            // The nested path reads BoundingBox from the current Geofence item.
            _mapControl.SetBinding(CustomMap.BoundingBoxProperty, ((TestNetworkViewModelBase s) => s.Geofence).GetPropertyPath() + "." + nameof(GeofenceItemViewModel.BoundingBox));
            // Switch.IsToggled binds two-way by default, so flipping it writes the flag that the
            // map's tracking binding reads.
            _switchLocationTracking.SetBinding(Switch.IsToggledProperty, ((TestNetworkViewModelBase s) => s.IsFollowingUserLocation).GetPropertyPath());

            // Binding the log collection here lets new entries appear without the page touching
            // the list.
            _logListView.SetBinding(ListView.ItemsSourceProperty, ((TestNetworkViewModelBase s) => s.LogItems).GetPropertyPath());

            // These styling bindings use the typed getter overload with a ViewModel source instead
            // of a path string.
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.CornerRadiusProperty, (ViewModel s) => s.SegmentCornerRadius);
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.StrokeColorProperty, (ViewModel s) => s.SectionColor);
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.StrokeSelectedColorProperty, (ViewModel s) => s.SectionColor);
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.StrokeThicknessProperty, (ViewModel s) => s.SectionStrokeThickness);
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.BackgroundColorProperty, (ViewModel s) => s.SectionBackgroundColor);
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.BackgroundSelectedColorProperty, (ViewModel s) => s.SectionSelectedColor);
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.TextColorProperty, (ViewModel s) => s.MainSectionTextColor);
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.TextSelectedColorProperty, (ViewModel s) => s.MainSectionTextColor);
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.FontSizeProperty, (ViewModel s) => s.MainSectionFontSize);
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.FontFamilyProperty, (ViewModel s) => s.MainSectionFontFamily);
            // The selected index is bound by a plain property name, unlike the lambda-derived
            // paths above.
            _geofenceOptionsSegmentedControl.SetBinding(CommunityToolkit.Maui.Core.SegmentedControl.SelectedIndexProperty, nameof(TestNetworkViewModelBase.GeofenceOptionSelectedIndex));

        }
        #endregion
    }
}
