using System.ComponentModel;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Maps;

/// <summary>
/// The field object part of the operator's map object: it is made on the phone from a position
/// update, not downloaded with fields, so it holds none and cannot be given any.
/// </summary>
public sealed partial class MobileMapObject
{
    public void LoadFields(string config) => throw new NotSupportedException();

    public void LoadFields(JObject config) => throw new NotSupportedException();

    public void LoadFrom(IFieldObject source) => throw new NotSupportedException();

    public JObject ToJson(bool camelCase = false) => new JObject();

    public JObject ToJson(ICollection<string> filter) => new JObject();

    public bool HasField(string fieldName) => false;

    public string GetField(string fieldName) => null;

    public T GetField<T>(string fieldName) => default;

    public void InitializeAllFields()
    {
    }

    public void SetField(string fieldId, JToken newValue) => throw new NotSupportedException();

    public JObject GetUpdateBody() => new JObject();

    public void SetFieldArray<T>(string fieldId, IList<T> newValue) => throw new NotSupportedException();

    public void SetFieldValue(string fieldId, object newValue) => throw new NotSupportedException();

    public void RaisePropertyChanged(object sender, PropertyChangedEventArgs args) => PropertyChanged?.Invoke(sender, args);

    public JObject GetCreateBody() => new JObject();

    public void ClearSerializedValues()
    {
    }

    public void Dispose()
    {
        PropertyChanged = null;
        Prefetched = null;
    }
}
