using System.ComponentModel;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.MissionControl.Maps;

/// <summary>
/// The field part of the incident map object: an incident pin carries no server fields of its
/// own, so its fields are held by a plain field object that starts empty.
/// </summary>
public sealed partial class McIncidentMapObject
{
    private readonly FieldObject _fieldObject = new();

    /// <inheritdoc />
    public void LoadFields(string config) => _fieldObject.LoadFields(config);

    /// <inheritdoc />
    public void LoadFields(JObject config) => _fieldObject.LoadFields(config);

    /// <inheritdoc />
    public void LoadFrom(IFieldObject source) => _fieldObject.LoadFrom(source);

    /// <inheritdoc />
    public JObject ToJson(bool camelCase = false) => _fieldObject.ToJson(camelCase);

    /// <inheritdoc />
    public JObject ToJson(ICollection<string> filter) => _fieldObject.ToJson(filter);

    /// <inheritdoc />
    public bool HasField(string fieldName) => _fieldObject.HasField(fieldName);

    /// <inheritdoc />
    public string GetField(string fieldName) => _fieldObject.GetField(fieldName);

    /// <inheritdoc />
    public T GetField<T>(string fieldName) => _fieldObject.GetField<T>(fieldName);

    /// <inheritdoc />
    public void InitializeAllFields() => _fieldObject.InitializeAllFields();

    /// <inheritdoc />
    public void SetField(string fieldId, JToken newValue) => _fieldObject.SetField(fieldId, newValue);

    /// <inheritdoc />
    public void SetFieldArray<T>(string fieldId, IList<T> newValue) => _fieldObject.SetFieldArray(fieldId, newValue);

    /// <inheritdoc />
    public void SetFieldValue(string fieldId, object newValue) => _fieldObject.SetFieldValue(fieldId, newValue);

    /// <inheritdoc />
    public JObject GetUpdateBody() => _fieldObject.GetUpdateBody();

    /// <inheritdoc />
    public JObject GetCreateBody() => _fieldObject.GetCreateBody();

    /// <inheritdoc />
    public void ClearSerializedValues() => _fieldObject.ClearSerializedValues();

    /// <inheritdoc />
    public void RaisePropertyChanged(object sender, PropertyChangedEventArgs args) => PropertyChanged?.Invoke(sender, args);

    /// <inheritdoc />
    public void Dispose() => _fieldObject.Dispose();
}
