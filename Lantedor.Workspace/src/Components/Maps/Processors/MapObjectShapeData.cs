using System.Globalization;
using System.Xml.Linq;
using Lantedor.Client;
using Newtonsoft.Json.Linq;

namespace Lantedor.Workspace.Components.Maps.Processors;

/// <summary>
/// Reads how a shape of a map is drawn from the <c>Data</c> of its map object. The data is either
/// an XML element or a JSON object; names are matched without regard to case, and each value may
/// be an attribute or a child of the root.
/// <list type="bullet">
/// <item><c>Points</c>: "lat,lon lat,lon ..." (pairs split by spaces or ';'), or children with
/// <c>Latitude</c>/<c>Longitude</c>, or a JSON array of such objects or of [lat, lon] pairs.</item>
/// <item><c>Background</c> (or <c>Fill</c>), <c>BorderColor</c> (or <c>Stroke</c>,
/// <c>BorderBrush</c>): colours such as "#RRGGBB" or "#AARRGGBB".</item>
/// <item><c>BorderThickness</c> (or <c>StrokeThickness</c>), <c>Opacity</c>, <c>Width</c>,
/// <c>Height</c>: numbers, invariant culture.</item>
/// <item><c>Links</c>: entity identifiers split by ',' or ';'; <c>AssociatedAreaId</c> (or
/// <c>AssociatedArea</c>): an identifier.</item>
/// </list>
/// </summary>
public sealed class MapObjectShapeData
{
    private readonly Dictionary<string, string> _values = new(StringComparer.OrdinalIgnoreCase);

    private MapObjectShapeData()
    {
    }

    public List<GeoCoordinate> Points { get; } = new();

    public Color Background => GetColor("Background", "Fill");

    public Color BorderColor => GetColor("BorderColor", "Stroke", "BorderBrush");

    public double? BorderThickness => GetDouble("BorderThickness", "StrokeThickness");

    public double? Opacity => GetDouble("Opacity");

    public double? Width => GetDouble("Width");

    public double? Height => GetDouble("Height");

    public List<Guid> Links => ParseGuids(GetValue("Links"));

    public Guid? AssociatedAreaId => ParseGuids(GetValue("AssociatedAreaId", "AssociatedArea")).Cast<Guid?>().FirstOrDefault();

    /// <summary>
    /// Reads the data; data that is empty or neither XML nor JSON gives no values.
    /// </summary>
    public static MapObjectShapeData Parse(string data)
    {
        var result = new MapObjectShapeData();
        var text = data?.Trim();
        if (string.IsNullOrEmpty(text))
            return result;

        try
        {
            if (text.StartsWith('<'))
                result.ReadXml(XElement.Parse(text));
            else if (text.StartsWith('{'))
                result.ReadJson(JObject.Parse(text));
        }
        catch (Exception e) when (e is System.Xml.XmlException or Newtonsoft.Json.JsonException)
        {
            // Unreadable data draws the shape with its defaults.
        }

        return result;
    }

    private void ReadXml(XElement root)
    {
        foreach (var attribute in root.Attributes())
            _values[attribute.Name.LocalName] = attribute.Value;

        foreach (var child in root.Elements())
        {
            var name = child.Name.LocalName;
            if (name.Equals("Points", StringComparison.OrdinalIgnoreCase) && child.HasElements)
            {
                foreach (var point in child.Elements())
                    AddPoint(Attribute(point, "Latitude", "Lat"), Attribute(point, "Longitude", "Lon", "Lng"));
            }
            else if (IsPointName(name))
            {
                AddPoint(Attribute(child, "Latitude", "Lat"), Attribute(child, "Longitude", "Lon", "Lng"));
            }
            else if (!child.HasElements)
            {
                _values[name] = child.Value;
            }
        }

        if (Points.Count == 0)
            ParsePoints(GetValue("Points"));
    }

    private void ReadJson(JObject root)
    {
        foreach (var property in root.Properties())
        {
            if (property.Name.Equals("Points", StringComparison.OrdinalIgnoreCase) && property.Value is JArray points)
            {
                foreach (var point in points)
                {
                    if (point is JArray pair && pair.Count >= 2)
                        AddPoint(pair[0].ToString(), pair[1].ToString());
                    else if (point is JObject coordinate)
                        AddPoint(Property(coordinate, "Latitude", "Lat"), Property(coordinate, "Longitude", "Lon", "Lng"));
                }
            }
            else if (property.Value is JArray array)
            {
                _values[property.Name] = string.Join(";", array.Select(item => item.ToString()));
            }
            else
            {
                _values[property.Name] = property.Value.Type == JTokenType.String ? property.Value.Value<string>() : property.Value.ToString(Newtonsoft.Json.Formatting.None);
            }
        }

        if (Points.Count == 0)
            ParsePoints(GetValue("Points"));
    }

    private void ParsePoints(string points)
    {
        if (string.IsNullOrWhiteSpace(points))
            return;

        foreach (var pair in points.Split([' ', ';', '\n', '\r', '\t'], StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = pair.Split(',');
            if (parts.Length >= 2)
                AddPoint(parts[0], parts[1]);
        }
    }

    private void AddPoint(string latitude, string longitude)
    {
        if (TryParseDouble(latitude, out var lat) && TryParseDouble(longitude, out var lon))
            Points.Add(new GeoCoordinate(lat, lon));
    }

    /// <summary>
    /// Gets the first value given under one of the names, trimmed; null when none is.
    /// </summary>
    public string GetValue(params string[] names)
    {
        foreach (var name in names)
        {
            if (_values.TryGetValue(name, out var value) && !string.IsNullOrWhiteSpace(value))
                return value.Trim();
        }

        return null;
    }

    private double? GetDouble(params string[] names)
        => TryParseDouble(GetValue(names), out var value) ? value : null;

    private Color GetColor(params string[] names)
        => GetValue(names) is { } value && Color.TryParse(value, out var color) ? color : null;

    private static bool IsPointName(string name)
        => name.Equals("Point", StringComparison.OrdinalIgnoreCase)
           || name.Equals("Coordinate", StringComparison.OrdinalIgnoreCase)
           || name.Equals("GeoCoordinate", StringComparison.OrdinalIgnoreCase);

    private static string Attribute(XElement element, params string[] names)
        => element.Attributes().FirstOrDefault(a => names.Any(n => n.Equals(a.Name.LocalName, StringComparison.OrdinalIgnoreCase)))?.Value;

    private static string Property(JObject obj, params string[] names)
        => obj.Properties().FirstOrDefault(p => names.Any(n => n.Equals(p.Name, StringComparison.OrdinalIgnoreCase)))?.Value.ToString();

    private static bool TryParseDouble(string text, out double value)
        => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    private static List<Guid> ParseGuids(string text)
    {
        var result = new List<Guid>();
        if (string.IsNullOrWhiteSpace(text))
            return result;

        foreach (var part in text.Split([',', ';', ' '], StringSplitOptions.RemoveEmptyEntries))
        {
            if (Guid.TryParse(part.Trim('"', '[', ']'), out var id) && id != Guid.Empty)
                result.Add(id);
        }

        return result;
    }
}
