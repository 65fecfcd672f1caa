using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using System;
using System.ComponentModel;
using Microsoft.Maui.Storage;

namespace Lantedor.Mobile.Maps.Data
{
    /// <summary>
    /// Select the map preset.
    /// </summary>
    internal class MapPresetSelectionView : Bindable, IElementView
    {
        #region Properties

        /// <summary>
        /// Gets or sets the command to select or deselect the map preset.
        /// </summary>
        public IActionCommand SelectItemCommand { get; set; }

        /// <summary>
        /// Hands the preset to UpdateFavoritesAction, which the delegate handler sets.
        /// </summary>
        public IActionCommand UpdateFavoriteCommand { get; set; }

        public Action<MapPresetItem> UpdateFavoritesAction { get; set; }

        /// <summary>
        /// Gets the group name for the map preset selection.
        /// </summary>
        public string GroupName => IsFavorite ? Resources.ResourcesProvider.GetString("STR_FAVORITES") : Resources.ResourcesProvider.GetString("STR_LABEL_PRESETS");

        /// <summary>
        /// Gets or sets the map preset.
        /// </summary>
        public new object Element { get; set; }

        /// <summary>
        /// Throws if Element is set to anything other than a MapPresetItem.
        /// </summary>
        private MapPresetItem MapPreset => (MapPresetItem)Element;

        public string Name
        {
            get => MapPreset.Name;
            // These properties pass straight through to the preset, so its change events are the
            // only source of notifications.
            set => MapPreset.Name = value;
        }

        public bool IsFavorite
        {
            get => MapPreset.IsFavorite;
            set => MapPreset.IsFavorite = value;
        }

        public bool IsDefaultView
        {
            get => MapPreset.IsDefaultView;
            set => MapPreset.IsDefaultView = value;
        }

        public bool IsSelected
        {
            get => MapPreset.IsSelected;
            set => MapPreset.IsSelected = value;
        }

        /// <inheritdoc />
        public bool IsMultiSelectable { get; set; } = false;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MapPresetSelectionView"/> class.
        /// </summary>
        /// <param name="mapPresetItem">The map preset item.</param>
        public MapPresetSelectionView(MapPresetItem mapPresetItem)
        {
            Element = mapPresetItem;

            var commandBuilder = InstanceResolver.Resolve<ICommandBuilder>();
            SelectItemCommand = commandBuilder.Build(OnSelectItemCommandExecuted);
            UpdateFavoriteCommand = commandBuilder.Build(OnUpdateFavoriteCommandExecuted);

            // This subscription keeps the view attached to the preset until Dispose removes it.
            MapPreset.PropertyChanged += OnMapPresetPropertyChanged;
        }

        private void OnMapPresetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MapPresetItem.IsFavorite))
            {
                // GroupName depends on IsFavorite, so a favorite toggle also has to move the item
                // to its new group.
                RaisePropertyChanged(nameof(GroupName));
            }

            // Each preset change is raised again under the same name, which works because the
            // wrapper properties use the preset's names.
            RaisePropertyChanged(e.PropertyName);
        }

        private void OnUpdateFavoriteCommandExecuted()
        {
            // Does nothing if no action has been set.
            UpdateFavoritesAction?.Invoke(MapPreset);
        }

        #endregion Constructors

        #region Methods

        private void OnSelectItemCommandExecuted()
        {
            IsSelected = !IsSelected;
        }

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="elementView">The element view object instance to compare.</param>
        public bool Equals(IElementView elementView)
        {
            if (elementView is MapPresetSelectionView other)
            {
                // Views are equal when their preset names match, which is the same rule as
                // MapPresetItem.Equals.
                return other.Name == Name;
            }
            return false;
        }

        /// <summary>
        /// Releases the allocated resources for this view.
        /// </summary>
        public new void Dispose()
        {
            MapPreset.PropertyChanged -= OnMapPresetPropertyChanged;
        }

        #endregion Methods
    }
}
