using System;
using Microsoft.Maui.Controls;
using Lantedor.Client;

namespace Lantedor.Mobile.Windows.Controls.Extended
{
  /// <summary>
  /// View that display the street view
  /// </summary>
  public sealed class ExtendedStreetView : View
  {
        #region Properties

        /// <summary>
        /// Gets or sets the location displayed by the street view
        /// </summary>
        public GeoCoordinate Location
        {
            // Defaults to GeoCoordinate.Unknown until a location is set.
            get => (GeoCoordinate)GetValue(LocationProperty);
            set => SetValue(LocationProperty, value);
        }
        
        #endregion

        #region Bindable Properties

        /// <summary>
        /// Property to manage the location displayed by the street view
        /// </summary>
        public static readonly BindableProperty LocationProperty = BindableProperty.Create(nameof(Location), typeof(GeoCoordinate), typeof(ExtendedStreetView), GeoCoordinate.Unknown, BindingMode.TwoWay, propertyChanged: OnLocationPropertyChanged);
        #endregion

        #region Events

        /// <summary>
        /// Event triggered when the Location property changed
        /// </summary>
        public event EventHandler LocationChanged;
        #endregion

        #region Private methods
        /// <summary>
        /// Raised from the bindable property callback, so it fires on any value change, whether
        /// from binding or code.
        /// </summary>
        private void OnLocationChanged()
        {
            LocationChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion

        #region Private static methods

        private static void OnLocationPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ExtendedStreetView)?.OnLocationChanged();
        }
        #endregion
    }
}
