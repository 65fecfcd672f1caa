/*
 * Holds one map preset for list display: its name, geographic bounds and owning map id, plus
 * selection and favorite flags that raise change notifications through SetProperty. MapId and
 * GeoBounds are fixed when the item is constructed, and IsSelectable is always true.
 */
using System;
using Lantedor.Client;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Maps.Interfaces;

namespace Lantedor.Mobile.Maps.Data
{
    public class MapPresetItem : Bindable, IMapPresetItem, IListBaseItem, IEquatable<MapPresetItem>
    {
        private string _name;
        private bool _isSelected;
        private bool _isMultiSelected;
        private bool _isFavorite;

        public Guid MapId { get; }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value);
        }

        public bool IsMultiSelected
        {
            get => _isMultiSelected;
            set => SetProperty(ref _isMultiSelected, value);
        }

        public bool IsMultiSelectable { get; set; }

        public bool IsFavorite
        {
            get => _isFavorite;
            set => SetProperty(ref _isFavorite, value);
        }

        public bool IsSelectable => true;
        
        public IBounds GeoBounds { get; }
        
        public bool IsDefaultView { get; set; }

        public MapPresetItem(string name, IBounds geoBounds, Guid mapId, bool isFavorite, bool isDefaultView = false)
        {
            Name = name;
            GeoBounds = geoBounds;
            IsDefaultView = isDefaultView;
            IsFavorite = isFavorite;
            MapId = mapId;
        }

        /// <summary>
        /// Equality compares only Name, so two presets with the same name but different bounds or
        /// maps are equal.
        /// </summary>
        public bool Equals(MapPresetItem other)
        {
            return other.Name == Name;
        }
    }
}
