using System.ComponentModel;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A map object of a map that stands for an entity: it carries the placement of the map object it
/// was made from (its source) and fetches the entity when the map shows it.
/// </summary>
public class EntityMapObject : IEntityMapObject, IClusterableMapObject
{
    private readonly IMapObject _source;
    private bool _isPrefetching;
    private Guid? _link;

    /// <summary>
    /// Makes an empty map object; the maker fills in its placement.
    /// </summary>
    public EntityMapObject()
    {
    }

    /// <summary>
    /// Makes the map object of an entity from the map object of a map.
    /// </summary>
    /// <param name="providerId">The provider that made the object.</param>
    /// <param name="source">The map object of the map.</param>
    /// <param name="entityId">The entity the object stands for.</param>
    public EntityMapObject(Guid providerId, IMapObject source, Guid? entityId)
    {
        _source = source;
        ProviderId = providerId;
        EntityId = entityId ?? Guid.Empty;

        if (source is not null)
        {
            // A map object downloaded minimized lacks some fields; those keep their defaults.
            GuidValue = Read(() => source.GuidValue);
            Data = Read(() => source.Data);
            File = Read(() => source.File);
            Latitude = Read(() => source.Latitude);
            Longitude = Read(() => source.Longitude);
            _link = Read(() => source.Link);
            RelativeHeight = Read(() => source.RelativeHeight);
            RelativeWidth = Read(() => source.RelativeWidth);
            Rotation = Read(() => source.Rotation);
            ShowFov = Read(() => source.ShowFov);
            FovDistance = Read(() => source.FovDistance);
            FovMaxDistance = Read(() => source.FovMaxDistance);
            FovElevation = Read(() => source.FovElevation);
            FovOrientation = Read(() => source.FovOrientation);
            FovWidth = Read(() => source.FovWidth);
            Type = Read(() => source.Type);
            StateColors = Read(() => source.StateColors);
            Name = Read(() => (source as IMobileMapObject)?.Name);
        }

        _link ??= entityId;
    }

    #region IEntityMapObject

    /// <inheritdoc />
    public event EventHandler Prefetched;

    /// <inheritdoc />
    public Guid EntityId { get; }

    /// <inheritdoc />
    public IEntity Entity { get; private set; }

    /// <inheritdoc />
    public string Name { get; set; }

    /// <inheritdoc />
    public bool IsPrefetched { get; private set; }

    /// <inheritdoc />
    public Guid ProviderId { get; }

    /// <summary>
    /// Gets the entity identifier: an object of the map is found again by its entity.
    /// </summary>
    public object Source => EntityId;

    /// <inheritdoc />
    public virtual bool IsClusterable => true;

    /// <summary>
    /// Fetches the entity once; calls made while it is being fetched, or after, do nothing.
    /// </summary>
    public async Task PrefetchEntityAsync(IMapService mapService)
    {
        if (IsPrefetched || _isPrefetching || mapService is null || EntityId == Guid.Empty)
            return;

        try
        {
            _isPrefetching = true;
            var entity = await mapService.PrefetchEntityAsync<IEntity>(EntityId);
            if (entity is not null)
            {
                SetEntity(entity);
            }
        }
        finally
        {
            _isPrefetching = false;
        }
    }

    /// <summary>
    /// Sets the fetched entity; the object then counts as fetched.
    /// </summary>
    public void SetEntity(IEntity entity)
    {
        if (entity is null)
            return;

        Entity = entity;
        Name = Read(() => entity.Name) ?? Name;
        var wasPrefetched = IsPrefetched;
        IsPrefetched = true;
        RaisePropertyChanged(this, new PropertyChangedEventArgs(nameof(Entity)));

        if (!wasPrefetched)
            Prefetched?.Invoke(this, EventArgs.Empty);
    }

    #endregion

    #region IMapObject

    public Guid GuidValue { get; set; }

    public string Data { get; set; }

    public Guid? File { get; set; }

    public double Latitude { get; set; }

    public Guid? Link
    {
        get => _link;
        set => _link = value;
    }

    public double Longitude { get; set; }

    public double RelativeHeight { get; set; }

    public double RelativeWidth { get; set; }

    public double Rotation { get; set; }

    public bool ShowFov { get; set; }

    public double FovDistance { get; set; }

    public double FovMaxDistance { get; set; }

    public double FovElevation { get; set; }

    public double FovOrientation { get; set; }

    public double FovWidth { get; set; }

    public Guid Type { get; set; }

    public IList<IStateColor> StateColors { get; set; }

    #endregion

    #region IFieldObject: the fields are those of the source map object

    public event PropertyChangedEventHandler PropertyChanged;

    public IReadOnlyDictionary<string, FieldValue> Fields => _source?.Fields ?? new Dictionary<string, FieldValue>();

    public bool IsDirty
    {
        get => _source?.IsDirty ?? false;
        set
        {
            if (_source is not null)
                _source.IsDirty = value;
        }
    }

    public void LoadFields(string config) => Holder().LoadFields(config);

    public void LoadFields(JObject config) => Holder().LoadFields(config);

    public void LoadFrom(IFieldObject source) => Holder().LoadFrom(source);

    public JObject ToJson(bool camelCase = false) => _source?.ToJson(camelCase) ?? new JObject();

    public JObject ToJson(ICollection<string> filter) => _source?.ToJson(filter) ?? new JObject();

    public bool HasField(string fieldName) => _source?.HasField(fieldName) ?? false;

    public string GetField(string fieldName) => _source?.GetField(fieldName);

    public T GetField<T>(string fieldName) => _source is null ? default : _source.GetField<T>(fieldName);

    public void InitializeAllFields() => _source?.InitializeAllFields();

    public void SetField(string fieldId, JToken newValue) => Holder().SetField(fieldId, newValue);

    public JObject GetUpdateBody() => _source?.GetUpdateBody() ?? new JObject();

    public void SetFieldArray<T>(string fieldId, IList<T> newValue) => Holder().SetFieldArray(fieldId, newValue);

    public void SetFieldValue(string fieldId, object newValue) => Holder().SetFieldValue(fieldId, newValue);

    public void RaisePropertyChanged(object sender, PropertyChangedEventArgs args) => PropertyChanged?.Invoke(sender, args);

    public JObject GetCreateBody() => _source?.GetCreateBody() ?? new JObject();

    public void ClearSerializedValues() => _source?.ClearSerializedValues();

    private static T Read<T>(Func<T> read)
    {
        try
        {
            return read();
        }
        catch (FieldMissingException)
        {
            return default;
        }
    }

    private IMapObject Holder() => _source ?? throw new InvalidOperationException($"{GetType().Name} has no source map object to hold fields.");

    #endregion

    public virtual void Dispose()
    {
        PropertyChanged = null;
        Prefetched = null;
    }

    public override string ToString()
    {
        var type = GetType();

        if (Entity is not null)
            return $"{type.Name}: {Entity.Name}";

        return EntityId != Guid.Empty ? $"{type.Name}: {EntityId}" : type.Name;
    }
}
