using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Interface for map entities
    /// </summary>
    public interface IMapEntity : IEntity
    {
        /// <summary>
        /// Sets or defines the unique identifier of the associated area.
        /// </summary>
        [Field(nameof(AssociatedArea))]
        [FieldValidFlags(2u)]
        System.Guid AssociatedArea { get; }

        /// <summary>
        /// Sets or defines the background color of the map.
        /// </summary>
        [Field(nameof(BackgroundColor))]
        [FieldValidFlags(2u)]
        uint BackgroundColor { get; set; }

        /// <summary>
        /// Sets or defines the unique identifier of the Cruncher entity.
        /// </summary>
        [Field(nameof(CruncherId))]
        [FieldValidFlags(2u)]
        System.Guid CruncherId { get; set; }

        /// <summary>
        /// Sets or defines the value of the map resolution in DPI (Dot Per Inch).
        /// </summary>
        [Field(nameof(DPI))]
        [FieldValidFlags(2u)]
        int DPI { get; set; }

        /// <summary>
        /// Sets or defines whether the map is geo-localized.
        /// </summary>
        [Field(nameof(GeoLocalized))]
        [FieldValidFlags(2u)]
        bool GeoLocalized { get; set; }

        /// <summary>
        /// Sets or defines whether the empty layers are hidden in the Config Tool.
        /// </summary>
        [Field(nameof(HideEmptyLayers))]
        [FieldValidFlags(2u)]
        bool HideEmptyLayers { get; set; }

        /// <summary>
        /// Sets or defines the generic information for the entity. The information can be any text.
        /// </summary>
        [Field(nameof(Info))]
        [FieldValidFlags(2u)]
        string Info { get; set; }

        /// <summary>
        /// Gets the value indicating whether the entity is a map image or not.
        /// </summary>
        [Field(nameof(IsMapImage))]
        bool IsMapImage { get; }

        /// <summary>
        /// Sets or defines whether the map display is locked.
        /// </summary>
        [Field(nameof(LockDisplay))]
        [FieldValidFlags(2u)]
        bool LockDisplay { get; set; }

        /// <summary>
        /// Sets or defines whether the map zoom is locked.
        /// </summary>
        [Field(nameof(LockZoom))]
        [FieldValidFlags(2u)]
        bool LockZoom { get; set; }

        /// <summary>
        /// Sets or defines the maximum zoom level authorized on the tile server.
        /// </summary>
        [Field(nameof(MaxZoom))]
        [FieldValidFlags(2u)]
        int MaxZoom { get; set; }

        /// <summary>
        /// Sets or defines the file extension of the original map image if it was changed during import (e.g. .sid was converted to .jpg).
        /// </summary>
        [Field(nameof(OriginalFileExtension))]
        [FieldValidFlags(2u)]
        string OriginalFileExtension { get; set; }

        /// <summary>
        /// Sets or defines the map projection.
        /// </summary>
        [Field(nameof(Projection))]
        [FieldValidFlags(2u)]
        string Projection { get; set; }

        /// <summary>
        /// Sets or defines the unique identifier of the map provider.
        /// </summary>
        [Field(nameof(ProviderId))]
        [FieldValidFlags(2u)]
        System.Guid ProviderId { get; set; }

        /// <summary>
        /// Sets or defines the angle of rotation of the map image around the z-axis.
        /// </summary>
        [Field(nameof(Rotation))]
        [FieldValidFlags(2u)]
        double Rotation { get; set; }

        /// <summary>
        /// Sets or defines the scale factor of the map (e.g. 2 for 1:2 scale).
        /// </summary>
        [Field(nameof(ScaleFactor))]
        [FieldValidFlags(2u)]
        double ScaleFactor { get; set; }

        /// <summary>
        /// Sets or defines the list of Security Center servers hosting the files associated with this map.
        /// </summary>
        [Field(nameof(ServerUris))]
        IList<string> ServerUris { get; }

        /// <summary>
        /// Sets or defines the status of the map.
        /// </summary>
        [Field(nameof(Status))]
        [FieldValidFlags(8388608u)]
        string Status { get; }

        /// <summary>
        /// Sets or defines the unique identifier of the map thumbnail.
        /// </summary>
        [Field(nameof(ThumbnailId))]
        [FieldValidFlags(2u)]
        System.Guid ThumbnailId { get; }

        /// <summary>
        /// Sets or defines the unique identifier of the map version.
        /// </summary>
        [Field(nameof(Version))]
        [FieldValidFlags(2u)]
        System.Guid Version { get; set; }

        /// <summary>
        /// Gets the crop of the map asynchronously.
        /// </summary>
        [FieldValidFlags(2u)]
        Task<IThickness?> GetCropAsync();

        /// <summary>
        /// Gets the default view of the map asynchronously.
        /// </summary>
        [FieldValidFlags(2u)]
        Task<IDefaultView?> GetDefaultViewAsync();

        /// <summary>
        /// Gets the floors information of the map asynchronously.
        /// </summary>
        [FieldValidFlags(2u)]
        Task<ObservableCollection<IMapFloorData>?> GetFloorInfoAsync();

        /// <summary>
        /// Gets the geo-reference information of the map asynchronously.
        /// </summary>
        [FieldValidFlags(2u)]
        Task<IGeoReference?> GetGeoReferenceAsync();

        /// <summary>
        /// Gets the layers of the map asynchronously.
        /// </summary>
        [FieldValidFlags(2u)]
        Task<ObservableCollection<IVisibleLayer>?> GetLayersAsync();

        /// <summary>
        /// Gets the map objects of the map asynchronously.
        /// </summary>
        [FieldValidFlags(4u)]
        Task<ObservableCollection<IMapObject>?> GetMapObjectsAsync();

        /// <summary>
        /// Gets the specific maps configurations of the map asynchronously.
        /// </summary>
        [FieldValidFlags(2u)]
        Task<ObservableCollection<ICustomSpecificMapConfiguration>?> GetSpecificMapsConfigurationsAsync();

        /// <summary>
        /// Gets the view area presets of the map asynchronously.
        /// </summary>
        [FieldValidFlags(2u)]
        Task<ObservableCollection<IDefaultView>?> GetViewAreaPresetsAsync();

        /// <summary>
        /// Gets the map objects of the map asynchronously.
        /// </summary>
        /// <param name="user">Optional user unique identifier to filter map objects for specific user.</param>
        [FieldValidFlags(4u)]
        Task<ObservableCollection<IMapObject>?> GetMapObjectsAsync(System.Guid? user = null);
    }
}
