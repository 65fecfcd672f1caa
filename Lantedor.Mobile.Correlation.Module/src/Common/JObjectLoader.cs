/*
 * Adapts one JSON object row to an index-based field reader, where index i is the row's i-th
 * property in JSON order. Each getter converts that property's value to the requested type with
 * Json.NET, and an index past GetFieldCount throws from the list indexer.
 */
using Lantedor.Plugins.Correlation.Contracts;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Correlation.Common;

internal sealed class JObjectLoader : IDatatableModelLoader
{
    private readonly JObject _row;
    private readonly List<JProperty> _values;

    public JObjectLoader(JObject row)
    {
        _row = row;
        _values = _row.Values<JProperty>().ToList();
    }

    public DateTime GetDateTime(int idx)
    {
        return _values[idx].Value.Value<DateTime>();
    }

    public Guid GetGuid(int idx)
    {
        var id = _values[idx].Value.Value<string>();
        // Unparseable or null text leaves uniqueId as Guid.Empty, so a bad value reads as an empty
        // id instead of throwing.
        Guid.TryParse(id, out Guid uniqueId);
        return uniqueId;
    }

    public string GetString(int idx)
    {
        return _values[idx].Value.Value<string>();
    }

    public double GetDouble(int idx)
    {
        return _values[idx].Value.Value<double>();
    }

    public int GetInt(int idx)
    {
        return _values[idx].Value.Value<int>();
    }

    public uint GetUint(int idx)
    {
        return _values[idx].Value.Value<uint>();
    }

    public bool GetBool(int idx)
    {
        return _values[idx].Value.Value<bool>();
    }

    public long GetLong(int idx)
    {
        return _values[idx].Value.Value<long>();
    }

    public bool IsNull(int idx)
    {
        // A JSON null and an empty string both count as null here.
        var val = _values[idx].Value.Value<string>();

        return string.IsNullOrEmpty(val);
    }

    public int GetFieldCount()
    {
        return _values.Count;
    }
}
