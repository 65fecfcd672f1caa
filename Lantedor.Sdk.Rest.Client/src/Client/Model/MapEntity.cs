/*
 * Exposes the fields of a "Maps" entity as typed properties and loads its related data
 * asynchronously. Every getter reads a named field from storage kept by the base Entity, and every
 * setter wraps the value in a Newtonsoft JToken before storing it under the same name. The
 * relation methods hand a relation name to base helpers, which return either one object or an
 * observable collection typed by the interfaces. The nested FieldObject classes describe the JSON
 * sub-objects those relations and fields hold. Their InitializeAllFields overrides fill in
 * defaults, building and initializing child objects before attaching them.
 */
#nullable enable

using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The attribute pairs the "Maps" name with IMapEntity and MapEntity. The parameterless
    /// constructor passes the same "Maps" string to the base class, so the two must be changed
    /// together.
    /// </summary>
    [EntityType("Maps", typeof(IMapEntity), typeof(MapEntity))]
    public class MapEntity : Entity, IMapEntity
    {
		/******************************************************
         * Generated part
         */

		[Field("AssociatedArea")]
		[FieldValidFlags(0x2)]
		public Guid AssociatedArea
        {
			// Read-only: with no setter, this value can only come from data already loaded into
			// the entity. Most members here carry FieldValidFlags(0x2); Status and the map-object
			// methods carry other flag values.
			get => GetField<Guid>("AssociatedArea");
        }

		[Field("BackgroundColor")]
		[FieldValidFlags(0x2)]
		public UInt32 BackgroundColor
        {
			// The field name string must match the Field attribute; otherwise the getter and
			// setter would read and write a different stored key than the one the attribute
			// declares.
			get => GetField<UInt32>("BackgroundColor");
			// Value types are converted with JToken.FromObject, which runs them through a
			// Newtonsoft serializer. Strings and nullable types further down use the explicit
			// JToken conversion operator instead.
			set => SetField(JToken.FromObject(value), "BackgroundColor");
		}

		[Field("CruncherId")]
		[FieldValidFlags(0x2)]
		public Guid CruncherId
        {
			get => GetField<Guid>("CruncherId");
			set => SetField(JToken.FromObject(value), "CruncherId");
		}

		[Field("DPI")]
		[FieldValidFlags(0x2)]
		public Int32 DPI
        {
			get => GetField<Int32>("DPI");
			set => SetField(JToken.FromObject(value), "DPI");
		}

		[Field("GeoLocalized")]
		[FieldValidFlags(0x2)]
		public Boolean GeoLocalized
        {
			get => GetField<Boolean>("GeoLocalized");
			set => SetField(JToken.FromObject(value), "GeoLocalized");
		}

		[Field("HideEmptyLayers")]
		[FieldValidFlags(0x2)]
		public Boolean HideEmptyLayers
        {
			get => GetField<Boolean>("HideEmptyLayers");
			set => SetField(JToken.FromObject(value), "HideEmptyLayers");
		}

		[Field("Info")]
		[FieldValidFlags(0x2)]
		public String Info
        {
			// Strings use the non-generic GetField overload, while typed fields call GetField<T>
			// to convert the stored token.
			get => GetField("Info");
			// The explicit (JToken) cast turns the string into a JValue without invoking a
			// serializer.
			set => SetField((JToken)value, "Info");
		}

		[Field("IsMapImage")]
		public Boolean IsMapImage
        {
			// Read-only, and unlike most fields it has no FieldValidFlags attribute.
			get => GetField<Boolean>("IsMapImage");
        }

		[Field("LockDisplay")]
		[FieldValidFlags(0x2)]
		public Boolean LockDisplay
		{
			get => GetField<Boolean>("LockDisplay");
			set => SetField(JToken.FromObject(value), "LockDisplay");
		}

		[Field("LockZoom")]
		[FieldValidFlags(0x2)]
		public Boolean LockZoom
		{
			get => GetField<Boolean>("LockZoom");
			set => SetField(JToken.FromObject(value), "LockZoom");
		}

		[Field("MaxZoom")]
		[FieldValidFlags(0x2)]
		public Int32 MaxZoom
		{
			get => GetField<Int32>("MaxZoom");
			set => SetField(JToken.FromObject(value), "MaxZoom");
		}

		[Field("OriginalFileExtension")]
		[FieldValidFlags(0x2)]
		public String OriginalFileExtension
		{
			get => GetField("OriginalFileExtension");
			set => SetField((JToken)value, "OriginalFileExtension");
		}

		[Field("Projection")]
		[FieldValidFlags(0x2)]
		public String Projection
		{
			get => GetField("Projection");
			set => SetField((JToken)value, "Projection");
		}

		[Field("ProviderId")]
		[FieldValidFlags(0x2)]
		public Guid ProviderId
		{
			get => GetField<Guid>("ProviderId");
			set => SetField(JToken.FromObject(value), "ProviderId");
		}

		[Field("Rotation")]
		[FieldValidFlags(0x2)]
		public Double Rotation
		{
			get => GetField<Double>("Rotation");
			set => SetField(JToken.FromObject(value), "Rotation");
		}

		[Field("ScaleFactor")]
		[FieldValidFlags(0x2)]
		public Double ScaleFactor
        {
			get => GetField<Double>("ScaleFactor");
			set => SetField(JToken.FromObject(value), "ScaleFactor");
		}

		[Field("ServerUris")]
		public IList<String> ServerUris
        {
			// A list of primitive strings is read with GetFieldArray. Object lists use
			// GetFieldObjectArray with a concrete and an interface type. There is no setter, so
			// callers cannot replace the list through this property.
			get => GetFieldArray<String>("ServerUris");
        }

		[Field("Status")]
		[FieldValidFlags(0x800000)]
		public String Status
        {
			// Read-only and tagged with a flag value (0x800000) that differs from the 0x2 used on
			// most fields.
			get => GetField("Status");
        }

		[Field("ThumbnailId")]
		[FieldValidFlags(0x2)]
		public Guid ThumbnailId
        {
			// Read-only like AssociatedArea, so it cannot be changed through this class.
			get => GetField<Guid>("ThumbnailId");
        }

		[Field("Version")]
		[FieldValidFlags(0x2)]
		public Guid Version
        {
			get => GetField<Guid>("Version");
			set => SetField(JToken.FromObject(value), "Version");
		}

		/******************************************************
         * Constructos
         */

		public MapEntity() : base("Maps") { }
		/// <summary>
		/// Builds a MapEntity around an existing IEntity by delegating to the base constructor, so
		/// a generic entity can be viewed through the map-typed properties.
		/// </summary>
		public MapEntity(IEntity source) : base(source) { }

		/******************************************************
         * Methods for data relations
         */

		[FieldValidFlags(0x2)]
		public Task<IThickness> GetCropAsync()
		{
			// Data relations return a single object. The first type argument is the concrete class
			// the base helper builds, and the second is the interface handed back to the caller.
			return GetDataRelationAsync<Thickness, IThickness>("Crop");
		}

		[FieldValidFlags(0x2)]
		public Task<IDefaultView> GetDefaultViewAsync()
		{
			// Unlike GetGeoReferenceAsync, this call leaves the cache option at its default.
			return GetDataRelationAsync<DefaultView, IDefaultView>("DefaultView");
		}

		/******************************************************
         * Methods for field object lists
         */

		[FieldValidFlags(0x2)]
		public Task<ObservableCollection<IMapFloorData>> GetFloorInfoAsync()
		{
			// List relations return an ObservableCollection of interface-typed elements. The
			// second argument is a field-name string ("Id" here), and the third is passed as
			// false, as in the other collection relations in this class.
			return GetFieldObjectRelationAsync<MapFloorData, IMapFloorData>("FloorInfo", "Id", false);
		}

		[FieldValidFlags(0x2)]
		public Task<IGeoReference> GetGeoReferenceAsync()
		{
			// useCache is false, so each call asks the base helper not to reuse a cached
			// GeoReference.
			return GetDataRelationAsync<GeoReference, IGeoReference>("GeoReference", useCache: false);
		}

		[FieldValidFlags(0x2)]
		public Task<ObservableCollection<IVisibleLayer>> GetLayersAsync()
		{
			// Layers passes an empty string where the other collection relations pass "Id" or
			// "Guid".
			return GetFieldObjectRelationAsync<VisibleLayer, IVisibleLayer>("Layers", string.Empty, useCache: false);
		}

		[FieldValidFlags(0x4)]
		public Task<ObservableCollection<IMapObject>> GetMapObjectsAsync()
		{
			// Uses the relation name "MapObjects" with no query string. The overload below builds
			// a lowercase name and can append a query string.
			return GetFieldObjectRelationAsync<MapObject, IMapObject>("MapObjects", "Guid", false);
		}

		[FieldValidFlags(0x2)]
		public Task<ObservableCollection<ICustomSpecificMapConfiguration>> GetSpecificMapsConfigurationsAsync()
		{
			// Elements are built as CustomSpecificMapConfiguration, each holding a list of
			// CustomMapLayer objects, and caching is turned off.
			return GetFieldObjectRelationAsync<CustomSpecificMapConfiguration, ICustomSpecificMapConfiguration>("SpecificMapsConfigurations", "Id", useCache: false);
		}

		[FieldValidFlags(0x2)]
		public Task<ObservableCollection<IDefaultView>> GetViewAreaPresetsAsync()
		{
			// Reuses the DefaultView class also used by GetDefaultViewAsync, but returns a
			// collection of views rather than a single one.
			return GetFieldObjectRelationAsync<DefaultView, IDefaultView>("ViewAreaPresets", "Id", useCache: false);
		}

		/******************************************************
         * Methods extended by the user
         */

		[FieldValidFlags(0x4)]
		public Task<ObservableCollection<IMapObject>> GetMapObjectsAsync(Guid? user = null)
		{
			// The relation name can carry a query string. For example, a non-null user produces
			// "mapobjects?accessuserid=" followed by the Guid in its default hyphenated
			// 36-character form.
			var relation = "mapobjects";
			// A null user leaves the bare relation name, so no access-user filter is added.
			if (user != null)
				relation += $"?accessuserid={user}";
			// The same element types, key string "Guid" and cache setting as the parameterless
			// GetMapObjectsAsync; only the relation string differs.
			return GetFieldObjectRelationAsync<MapObject, IMapObject>(relation, "Guid", false);
		}

		/******************************************************
         * Map specific : FieldObject
         */

		public class CustomVisibleLayer : FieldObject, ICustomVisibleLayer
        {
			/******************************************************
             * Generated part
             */

			[Field("Id")]
			public string Id
            {
				// Id is a string here, whereas VisibleLayer and MapFloorData store Id as a Guid.
				get => GetField("Id");
				set => SetField((JToken)value, "Id");
			}

			[Field("IsVisible")]
			public bool IsVisible
            {
				// Booleans go through GetField<bool> and are stored with JToken.FromObject.
				get => GetField<bool>("IsVisible");
				set => SetField(JToken.FromObject(value), "IsVisible");
			}

			[Field("SubLayers")]
			public IList<ICustomVisibleLayer> SubLayers
            {
				// The list element type is the enclosing class itself, so visible layers can nest
				// to any depth through SubLayers.
				get => GetFieldObjectArray<CustomVisibleLayer, ICustomVisibleLayer>("SubLayers");
				// SetFieldArray stores the whole list under "SubLayers", replacing the stored list
				// rather than merging into it.
				set => SetFieldArray(value, "SubLayers");
			}

			/******************************************************
			 * Constructors
			 */

			public CustomVisibleLayer()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// InitializeAllFields uses SetField overloads that take the name first, the
				// reverse of the property setters, which take the value first. Id starts as an
				// empty string.
				SetField("Id", (JToken)"");
				SetField("IsVisible", false);
				// SubLayers starts as an empty list, so after initialization the stored field
				// holds an empty array.
				SetFieldArray("SubLayers", new List<ICustomVisibleLayer>());
			}
		}

		public class CustomRefreshableLayer : FieldObject, ICustomRefreshableLayer
		{
			/******************************************************
             * Generated part
             */

			[Field("Url")]
			public string Url
            {
				// The refreshable layer stores its URL as a plain string with no format check in
				// this class.
				get => GetField("Url");
				set => SetField((JToken)value, "Url");
			}

			[Field("RefreshRate")]
			public TimeSpan RefreshRate
            {
				// RefreshRate is read as a TimeSpan, while CustomMapLayer also keeps a string
				// RefreshRate.
				get => GetField<TimeSpan>("RefreshRate");
				set => SetField(JToken.FromObject(value), "RefreshRate");
			}

			[Field("IsLayerRefreshing")]
			public bool IsLayerRefreshing
            {
				get => GetField<bool>("IsLayerRefreshing");
				set => SetField(JToken.FromObject(value), "IsLayerRefreshing");
			}

			[Field("LastRefreshTime")]
			public DateTime LastRefreshTime
            {
				// LastRefreshTime is a DateTime converted through JToken.FromObject.
				get => GetField<DateTime>("LastRefreshTime");
				set => SetField(JToken.FromObject(value), "LastRefreshTime");
			}

			[Field("IsInDesignMode")]
			public bool IsInDesignMode
            {
				get => GetField<bool>("IsInDesignMode");
				set => SetField(JToken.FromObject(value), "IsInDesignMode");
			}

			/******************************************************
			 * Constructors
			 */

			public CustomRefreshableLayer()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				SetField("Url", (JToken)"");
				SetField("RefreshRate", null);
				SetField("IsLayerRefreshing", false);
				// LastRefreshTime starts at DateTime.MinValue.
				SetField("LastRefreshTime", DateTime.MinValue);
				SetField("IsInDesignMode", false);
			}
		}

		public class CustomMapLayer : FieldObject, ICustomMapLayer
        {
			/******************************************************
             * Generated part
             */

			[Field("RefreshableLayer")]
			public ICustomRefreshableLayer RefreshableLayer
            {
				// A single nested object is read with GetFieldObject, which takes a concrete type
				// and the interface it returns.
				get => GetFieldObject<CustomRefreshableLayer, ICustomRefreshableLayer>("RefreshableLayer");
				// SetFieldObject stores the whole child object under "RefreshableLayer".
				set => SetFieldObject(value, "RefreshableLayer");
			}

			[Field("IsInDesignMode")]
			public bool IsInDesignMode
            {
				get => GetField<bool>("IsInDesignMode");
				set => SetField(JToken.FromObject(value), "IsInDesignMode");
			}

			[Field("RefreshRate")]
			public string RefreshRate
            {
				// RefreshRate (string) and RefreshRateTs (TimeSpan) are stored under separate
				// keys, so setting one does not change the other.
				get => GetField("RefreshRate");
				set => SetField((JToken)value, "RefreshRate");
			}

			[Field("RefreshRateTs")]
			public TimeSpan RefreshRateTs
            {
				get => GetField<TimeSpan>("RefreshRateTs");
				set => SetField(JToken.FromObject(value), "RefreshRateTs");
			}

			[Field("IsRefreshingLayer")]
			public bool IsRefreshingLayer
            {
				get => GetField<bool>("IsRefreshingLayer");
				set => SetField(JToken.FromObject(value), "IsRefreshingLayer");
			}

			[Field("Url")]
			public string Url
            {
				get => GetField("Url");
				set => SetField((JToken)value, "Url");
			}

			[Field("ZIndex")]
			public int ZIndex
            {
				// ZIndex is an int stored with JToken.FromObject and defaults to 0 in
				// InitializeAllFields.
				get => GetField<int>("ZIndex");
				set => SetField(JToken.FromObject(value), "ZIndex");
			}

			[Field("IsPartialChecked")]
			public bool IsPartialChecked
            {
				get => GetField<bool>("IsPartialChecked");
				set => SetField(JToken.FromObject(value), "IsPartialChecked");
			}

			[Field("Opacity")]
			public int Opacity
            {
				// Opacity is an int here. This class applies no range check, so any int is
				// accepted.
				get => GetField<int>("Opacity");
				set => SetField(JToken.FromObject(value), "Opacity");
			}

			[Field("SubLayers")]
			public IList<ICustomVisibleLayer> SubLayers
            {
				// The sub-layers are CustomVisibleLayer objects, which can nest further through
				// their own SubLayers.
				get => GetFieldObjectArray<CustomVisibleLayer, ICustomVisibleLayer>("SubLayers");
				set => SetFieldArray(value, "SubLayers");
			}

			[Field("ParentLayerId")]
			public string ParentLayerId
            {
				// ParentLayerId is a string reference with no lookup or validation in this class.
				get => GetField("ParentLayerId");
				set => SetField((JToken)value, "ParentLayerId");
			}

			[Field("IsDisplayed")]
			public bool IsDisplayed
            {
				get => GetField<bool>("IsDisplayed");
				set => SetField(JToken.FromObject(value), "IsDisplayed");
			}

			[Field("Id")]
			public string Id
            {
				get => GetField("Id");
				set => SetField((JToken)value, "Id");
			}

			[Field("Title")]
			public string Title
            {
				get => GetField("Title");
				set => SetField((JToken)value, "Title");
			}

			[Field("Token")]
			public string Token
            {
				// Token is stored as a plain string like the other text fields and starts empty.
				get => GetField("Token");
				set => SetField((JToken)value, "Token");
			}

			/******************************************************
			 * Constructors
			 */

			public CustomMapLayer()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// The child refreshable layer is created and fully initialized before it is
				// attached, so a fresh CustomMapLayer already holds a populated RefreshableLayer.
				var customRefreshableLayer = new CustomRefreshableLayer();
				customRefreshableLayer.InitializeAllFields();
				SetFieldObject("RefreshableLayer", customRefreshableLayer);
				SetField("IsInDesignMode", false);
				SetField("RefreshRate", (JToken)"");
				SetField("RefreshRateTs", null);
				SetField("IsRefreshingLayer", false);
				SetField("Url", (JToken)"");
				SetField("ZIndex", 0);
				SetField("IsPartialChecked", false);
				SetField("Opacity", 0);
				// SubLayers starts as an empty list, matching the CustomVisibleLayer default.
				SetFieldArray("SubLayers", new List<ICustomVisibleLayer>());
				SetField("ParentLayerId", (JToken)"");
				SetField("IsDisplayed", false);
				SetField("Id", (JToken)"");
				SetField("Title", (JToken)"");
				SetField("Token", (JToken)"");
			}
		}

		public class CustomSpecificMapConfiguration : FieldObject, ICustomSpecificMapConfiguration
        {
			/******************************************************
             * Generated part
             */

			[Field("Id")]
			public Guid Id
            {
				// Here Id is a Guid; it starts as Guid.Empty in InitializeAllFields.
				get => GetField<Guid>("Id");
				set => SetField(JToken.FromObject(value), "Id");
			}

			[Field("Layers")]
			public IList<ICustomMapLayer> Layers
            {
				// Each configuration owns a list of CustomMapLayer objects, read back as
				// ICustomMapLayer.
				get => GetFieldObjectArray<CustomMapLayer, ICustomMapLayer>("Layers");
				set => SetFieldArray(value, "Layers");
			}

			/******************************************************
			 * Constructors
			 */

			public CustomSpecificMapConfiguration()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// Id starts as Guid.Empty and Layers as an empty list.
				SetField("Id", Guid.Empty);
				SetFieldArray("Layers", new List<ICustomMapLayer>());
			}
		}

		public class StateColor : FieldObject, IStateColor
        {
			/******************************************************
             * Generated part
             */

			[Field("State")]
			public int State
            {
				// State is an int paired with a Color string and a Visible flag. MapObject keeps
				// these in its StateColors list.
				get => GetField<int>("State");
				set => SetField(JToken.FromObject(value), "State");
			}

			[Field("Color")]
			public string Color
            {
				get => GetField("Color");
				set => SetField((JToken)value, "Color");
			}

			[Field("Visible")]
			public bool Visible
            {
				get => GetField<bool>("Visible");
				set => SetField(JToken.FromObject(value), "Visible");
			}

			/******************************************************
			 * Constructors
			 */

			public StateColor()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// All three fields get defaults: 0, an empty string and false.
				SetField("State", 0);
				SetField("Color", (JToken)"");
				SetField("Visible", false);
			}
		}

		public class MapObject : FieldObject, IMapObject
        {
			/******************************************************
             * Generated part
             */

			[Field("Guid")]
			public Guid GuidValue
            {
				// The property is named GuidValue but reads the key "Guid", the same string the
				// map-object relations pass as their second argument.
				get => GetField<Guid>("Guid");
				set => SetField(JToken.FromObject(value), "GuidValue");
			}

			[Field("Data")]
			public string Data
            {
				// Data is an opaque string that this class stores without parsing.
				get => GetField("Data");
				set => SetField((JToken)value, "Data");
			}

			[Field("File")]
			public Guid? File
            {
				// File is a nullable Guid read with GetField<Guid?> and written through the
				// explicit nullable-Guid conversion to JToken.
				get => GetField<Guid?>("File");
				set => SetField((JToken)value, "File");
			}

			[Field("Latitude")]
			public double Latitude
            {
				get => GetField<double>("Latitude");
				set => SetField(JToken.FromObject(value), "Latitude");
			}

			[Field("Link")]
			public Guid? Link
            {
				// Link follows the same nullable-Guid pattern as File.
				get => GetField<Guid?>("Link");
				set => SetField((JToken)value, "Link");
			}

			[Field("Longitude")]
			public double Longitude
            {
				get => GetField<double>("Longitude");
				set => SetField(JToken.FromObject(value), "Longitude");
			}

			[Field("RelativeHeight")]
			public double RelativeHeight
            {
				get => GetField<double>("RelativeHeight");
				set => SetField(JToken.FromObject(value), "RelativeHeight");
			}

			[Field("RelativeWidth")]
			public double RelativeWidth
            {
				get => GetField<double>("RelativeWidth");
				set => SetField(JToken.FromObject(value), "RelativeWidth");
			}

			[Field("Rotation")]
			public double Rotation
            {
				// Rotation here belongs to the map object and is stored separately from the
				// map-level Rotation.
				get => GetField<double>("Rotation");
				set => SetField(JToken.FromObject(value), "Rotation");
			}

			[Field("ShowFov")]
			public bool ShowFov
            {
				// ShowFov sits beside five Fov* doubles, each stored under its own key.
				get => GetField<bool>("ShowFov");
				set => SetField(JToken.FromObject(value), "ShowFov");
			}

			[Field("FovDistance")]
			public double FovDistance
            {
				get => GetField<double>("FovDistance");
				set => SetField(JToken.FromObject(value), "FovDistance");
			}

			[Field("FovMaxDistance")]
			public double FovMaxDistance
            {
				get => GetField<double>("FovMaxDistance");
				set => SetField(JToken.FromObject(value), "FovMaxDistance");
			}

			[Field("FovElevation")]
			public double FovElevation
            {
				get => GetField<double>("FovElevation");
				set => SetField(JToken.FromObject(value), "FovElevation");
			}

			[Field("FovOrientation")]
			public double FovOrientation
            {
				get => GetField<double>("FovOrientation");
				set => SetField(JToken.FromObject(value), "FovOrientation");
			}

			[Field("FovWidth")]
			public double FovWidth
            {
				get => GetField<double>("FovWidth");
				set => SetField(JToken.FromObject(value), "FovWidth");
			}

			[Field("Type")]
			public Guid Type
            {
				// Type is a Guid with no lookup in this class.
				get => GetField<Guid>("Type");
				set => SetField(JToken.FromObject(value), "Type");
			}

			[Field("StateColors")]
			public IList<IStateColor> StateColors
            {
				// StateColors is a list of StateColor objects read back as IStateColor.
				get => GetFieldObjectArray<StateColor, IStateColor>("StateColors");
				set => SetFieldArray(value, "StateColors");
			}

			/******************************************************
			 * Constructors
			 */

			public MapObject()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// Guid fields start as Guid.Empty, including the nullable File and Link, so after
				// initialization they read as Guid.Empty rather than null.
				SetField("Guid", Guid.Empty);
				SetField("Data", (JToken)"");
				SetField("File", Guid.Empty);
				SetField("Latitude", 0d);
				SetField("Link", Guid.Empty);
				SetField("Longitude", 0d);
				SetField("RelativeHeight", 0d);
				SetField("RelativeWidth", 0d);
				SetField("Rotation", 0d);
				SetField("ShowFov", false);
				SetField("FovDistance", 0d);
				SetField("FovMaxDistance", 0d);
				SetField("FovElevation", 0d);
				SetField("FovOrientation", 0d);
				SetField("FovWidth", 0d);
				SetField("Type", Guid.Empty);
				// StateColors starts as an empty list.
				SetFieldArray("StateColors", new List<IStateColor>());
			}
		}

		public class VisibleLayer : FieldObject, IVisibleLayer
        {
			/******************************************************
             * Generated part
             */

			[Field("Id")]
			public Guid Id
            {
				// The VisibleLayer objects returned by GetLayersAsync each hold a Guid Id, a
				// display flag and a z-order.
				get => GetField<Guid>("Id");
				set => SetField(JToken.FromObject(value), "Id");
			}

			[Field("IsDisplayed")]
			public bool IsDisplayed
            {
				get => GetField<bool>("IsDisplayed");
				set => SetField(JToken.FromObject(value), "IsDisplayed");
			}

			[Field("ZIndex")]
			public int ZIndex
            {
				get => GetField<int>("ZIndex");
				set => SetField(JToken.FromObject(value), "ZIndex");
			}

			/******************************************************
			 * Constructors
			 */

			public VisibleLayer()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// Defaults are Guid.Empty, false and 0.
				SetField("Id", Guid.Empty);
				SetField("IsDisplayed", false);
				SetField("ZIndex", 0);
			}
		}

		public class Point : FieldObject, IPoint
        {
			/******************************************************
             * Generated part
             */

			[Field("X")]
			public double X
            {
				// A Point is a plain X/Y pair of doubles. GeoReference uses Points for its
				// SourcePoints list.
				get => GetField<double>("X");
				set => SetField(JToken.FromObject(value), "X");
			}

			[Field("Y")]
			public double Y
            {
				get => GetField<double>("Y");
				set => SetField(JToken.FromObject(value), "Y");
			}

			/******************************************************
			 * Constructors
			 */

			public Point()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// Both coordinates start at 0.
				SetField("X", 0d);
				SetField("Y", 0d);
			}
		}

		public class GeoReference : FieldObject, IGeoReference
        {
			/******************************************************
             * Generated part
             */

			[Field("TargetPoints")]
			public IList<ICoordinate> TargetPoints
            {
				// TargetPoints holds Coordinate objects (latitude, longitude, optional altitude),
				// while SourcePoints holds X/Y Points. The two are separate lists stored under
				// separate keys.
				get => GetFieldObjectArray<Coordinate, ICoordinate>("TargetPoints");
				set => SetFieldArray(value, "TargetPoints");
			}

			[Field("SourcePoints")]
			public IList<IPoint> SourcePoints
            {
				get => GetFieldObjectArray<Point, IPoint>("SourcePoints");
				set => SetFieldArray(value, "SourcePoints");
			}

			[Field("IsValid")]
			public bool IsValid
            {
				// IsValid is a stored flag that this class does not compute from the point lists.
				get => GetField<bool>("IsValid");
				set => SetField(JToken.FromObject(value), "IsValid");
			}

			/******************************************************
			 * Constructors
			 */

			public GeoReference()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// Both point lists start empty and IsValid starts false.
				SetFieldArray("TargetPoints", new List<ICoordinate>());
				SetFieldArray("SourcePoints", new List<IPoint>());
				SetField("IsValid", false);
			}
		}

		public class MapFloorData : FieldObject, IMapFloorData
        {
			/******************************************************
             * Generated part
             */

			[Field("Id")]
			public Guid Id
            {
				// MapFloorData entries are returned by GetFloorInfoAsync, whose relation call
				// passes "Id" as its key string.
				get => GetField<Guid>("Id");
				set => SetField(JToken.FromObject(value), "Id");
			}

			[Field("Abbreviation")]
			public string Abbreviation
            {
				get => GetField("Abbreviation");
				set => SetField((JToken)value, "Abbreviation");
			}

			[Field("OrderPosition")]
			public int OrderPosition
            {
				// OrderPosition is an int that this class stores without sorting on it.
				get => GetField<int>("OrderPosition");
				set => SetField(JToken.FromObject(value), "OrderPosition");
			}

			/******************************************************
			 * Constructors
			 */

			public MapFloorData()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				SetField("Id", Guid.Empty);
				SetField("Abbreviation", (JToken)"");
				SetField("OrderPosition", 0);
			}
		}

		public class LatLngRectangle : FieldObject, ILatLngRectangle
        {
			/******************************************************
             * Generated part
             */

			[Field("BottomRight")]
			public ICoordinate BottomRight
            {
				// BottomRight and TopLeft are each a Coordinate object stored under its own key.
				get => GetFieldObject<Coordinate, ICoordinate>("BottomRight");
				set => SetFieldObject(value, "BottomRight");
			}

			[Field("TopLeft")]
			public ICoordinate TopLeft
            {
				get => GetFieldObject<Coordinate, ICoordinate>("TopLeft");
				set => SetFieldObject(value, "TopLeft");
			}

			/******************************************************
			 * Constructors
			 */

			public LatLngRectangle()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// Each corner is created and initialized before being attached, so a fresh
				// rectangle holds two zeroed Coordinates.
				var bottomRight = new Coordinate();
				bottomRight.InitializeAllFields();
				SetFieldObject("BottomRight", bottomRight);
				var topLeft = new Coordinate();
				topLeft.InitializeAllFields();
				SetFieldObject("TopLeft", topLeft);
			}
		}

		public class Coordinate : FieldObject, ICoordinate
        {
			/******************************************************
             * Generated part
             */

			[Field("Latitude")]
			public double Latitude
            {
				get => GetField<double>("Latitude");
				set => SetField(JToken.FromObject(value), "Latitude");
			}

			[Field("Longitude")]
			public double Longitude
            {
				get => GetField<double>("Longitude");
				set => SetField(JToken.FromObject(value), "Longitude");
			}

			[Field("Altitude")]
			public double? Altitude
            {
				// Altitude is nullable and is written through the explicit nullable-double
				// conversion to JToken.
				get => GetField<double?>("Altitude");
				set => SetField((JToken)value, "Altitude");
			}

			/******************************************************
			 * Constructors
			 */

			public Coordinate()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				SetField("Latitude", 0d);
				SetField("Longitude", 0d);
				// Altitude starts at 0 rather than null, so a freshly initialized Coordinate
				// reports an altitude of 0.
				SetField("Altitude", 0d);
			}
		}

		public class DefaultView : FieldObject, IDefaultView
        {
			/******************************************************
             * Generated part
             */

			[Field("Name")]
			public string Name
            {
				get => GetField("Name");
				set => SetField((JToken)value, "Name");
			}

			[Field("ScaleFactor")]
			public double ScaleFactor
            {
				// This ScaleFactor belongs to the view and is stored separately from
				// MapEntity.ScaleFactor.
				get => GetField<double>("ScaleFactor");
				set => SetField(JToken.FromObject(value), "ScaleFactor");
			}

			[Field("Center")]
			public ICoordinate Center
            {
				// Center is a single Coordinate read with GetFieldObject.
				get => GetFieldObject<Coordinate, ICoordinate>("Center");
				set => SetFieldObject(value, "Center");
			}

			[Field("ViewArea")]
			public ILatLngRectangle ViewArea
            {
				// ViewArea is a LatLngRectangle, which in turn holds two Coordinates.
				get => GetFieldObject<LatLngRectangle, ILatLngRectangle>("ViewArea");
				set => SetFieldObject(value, "ViewArea");
			}

			/******************************************************
			 * Constructors
			 */

			public DefaultView()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				SetField("Name", (JToken)"");
				SetField("ScaleFactor", 0d);
				// Initialization cascades through the nested objects. One DefaultView builds a
				// Center Coordinate and a LatLngRectangle, whose own InitializeAllFields builds
				// two more, so three Coordinate objects are created in total.
				var coordinate = new Coordinate();
				coordinate.InitializeAllFields();
				SetFieldObject("Center", coordinate);
				var latLngRectangle = new LatLngRectangle();
				latLngRectangle.InitializeAllFields();
				SetFieldObject("ViewArea", latLngRectangle);
			}
		}

		public class Thickness : FieldObject, IThickness
        {
			/******************************************************
             * Generated part
             */

			[Field("Left")]
			public double Left
            {
				// Thickness is the shape returned by GetCropAsync: four doubles for the left, top,
				// right and bottom values.
				get => GetField<double>("Left");
				set => SetField(JToken.FromObject(value), "Left");
			}

			[Field("Top")]
			public double Top
            {
				get => GetField<double>("Top");
				set => SetField(JToken.FromObject(value), "Top");
			}

			[Field("Right")]
			public double Right
            {
				get => GetField<double>("Right");
				set => SetField(JToken.FromObject(value), "Right");
			}

			[Field("Bottom")]
			public double Bottom
            {
				get => GetField<double>("Bottom");
				set => SetField(JToken.FromObject(value), "Bottom");
			}

			/******************************************************
			 * Constructors
			 */

			public Thickness()
			{
				
			}

			/******************************************************
             * Initializers
             */

			public override void InitializeAllFields()
			{
				// All four sides start at 0.
				SetField("Left", 0d);
				SetField("Top", 0d);
				SetField("Right", 0d);
				SetField("Bottom", 0d);
			}
		}
    }
}
