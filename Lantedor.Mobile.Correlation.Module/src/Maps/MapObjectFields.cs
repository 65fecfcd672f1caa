using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Mobile.Correlation.Maps;

/// <summary>
/// The pins of datums, incidents and automations are built on the device from what they stand
/// for; they hold no fields of a Security Center map object. Reading gives nothing, and writing
/// fields is refused.
/// </summary>
internal static class MapObjectFields
{
    public static readonly IReadOnlyDictionary<string, FieldValue> None = new Dictionary<string, FieldValue>();

    public static NotSupportedException Refused(object mapObject)
        => new NotSupportedException($"{mapObject.GetType().Name} holds no map object fields.");
}

/// <summary>
/// The members of <see cref="IFieldObject"/> for a pin that holds no map object fields.
/// </summary>
public abstract class FieldlessMapObject
{
    public void LoadFields(string config) => throw MapObjectFields.Refused(this);

    public void LoadFields(JObject config) => throw MapObjectFields.Refused(this);

    public void LoadFrom(IFieldObject source) => throw MapObjectFields.Refused(this);

    public JObject ToJson(bool camelCase = false) => new JObject();

    public JObject ToJson(ICollection<string> filter) => new JObject();

    public bool HasField(string fieldName) => false;

    public string GetField(string fieldName) => null;

    public T GetField<T>(string fieldName) => default;

    public void InitializeAllFields()
    {
    }

    public void SetField(string fieldId, JToken newValue) => throw MapObjectFields.Refused(this);

    public JObject GetUpdateBody() => new JObject();

    public void SetFieldArray<T>(string fieldId, IList<T> newValue) => throw MapObjectFields.Refused(this);

    public void SetFieldValue(string fieldId, object newValue) => throw MapObjectFields.Refused(this);

    public JObject GetCreateBody() => new JObject();

    public void ClearSerializedValues()
    {
    }
}

public sealed partial class DatumMapObject : FieldlessMapObject
{
    /// <inheritdoc/>
    public Guid? Link { get; set; }

    /// <inheritdoc/>
    public Guid Type { get; set; } = TypeId;

    public void RaisePropertyChanged(object sender, PropertyChangedEventArgs args) => PropertyChanged?.Invoke(sender, args);

    public void Dispose() => PropertyChanged = null;
}

public sealed partial class IncidentMapObject : FieldlessMapObject
{
    /// <summary>
    /// The incident the pin stands for.
    /// </summary>
    public Guid? Link { get; set; }

    /// <inheritdoc/>
    public Guid Type { get; set; } = TypeId;

    public void RaisePropertyChanged(object sender, PropertyChangedEventArgs args) => PropertyChanged?.Invoke(sender, args);

    public void Dispose() => PropertyChanged = null;
}

internal sealed partial class AutomationMapObject : FieldlessMapObject
{
    /// <inheritdoc/>
    public IReadOnlyDictionary<string, FieldValue> Fields => MapObjectFields.None;

    public void RaisePropertyChanged(object sender, PropertyChangedEventArgs args) => PropertyChanged?.Invoke(sender, args);

    public void Dispose() => PropertyChanged = null;
}
