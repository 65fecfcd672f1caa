using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Tiles
{
    /// <summary>
    /// Base class for Entity style tiles.
    /// Namespace: Lantedor.Mobile.Windows.Controls.Tiles
    /// Class : EntityTile
    /// </summary>
    /// <remarks>
    /// The view models associated with classes derived from this one has to inherits from <see cref="EntityTileViewModel"/>.
    /// </remarks>
    /// <seealso cref="Lantedor.Mobile.Windows.Controls.Tiles.EntityTile" />
    /// <seealso cref="Lantedor.Mobile.Windows.Controls.Tiles.EntityTileViewModel" />
    public abstract class EntityTile : ExtendedContentView
    {
        #region Properties
        /// <summary>
        /// Gets or sets how this view scales within its current bounds.
        /// </summary>
        /// <value>
        /// The stretch.
        /// </value>
        public Aspect Stretch
        {
            // Stretch is backed by a bindable property so it can be set from bindings and styles;
            // Aspect below is a plain property and does not notify.
            get { return (Aspect)GetValue(StretchProperty); }
            set { SetValue(StretchProperty, value); }
        }

        /// <summary>
        /// Gets or sets how this view scales within its current bounds.
        /// </summary>
        /// <value>
        /// The stretch.
        /// </value>
        public Aspect Aspect { get; set; }
        #endregion Properties


        #region Bindable Properties
        /// <summary>
        /// Bindable property for <see cref="Stretch"/>.
        /// </summary>
        /// <value>
        /// The stretch property.
        /// </value>
        public static readonly BindableProperty StretchProperty = BindableProperty.Create(nameof(Stretch), typeof(Aspect), typeof(EntityTile), default(Aspect));
        #endregion Bindable Properties
    }
}
