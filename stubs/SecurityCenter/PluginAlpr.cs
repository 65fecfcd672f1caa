// Stands in for the Security Center server's plate image manager role (ALPR image manager): parking
// permits near a position, plate searches from a photo, read history, read images, read corrections,
// enforcement and deletion.
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace SecurityCenter;

/// <summary>
/// The role keeps "Permits" ({Id, Name, Type 0 permit / 1 restriction, Latitude, Longitude,
/// RadiusMeters, Plates: [{PlateNumber, PlateState}]}), "Hotlists" ({Id, Name, Color, Plates}),
/// "Reads" ({ReadId, UserName, PlateNumber, PlateState, TimestampOffset, Latitude, Longitude,
/// Metadata, OriginalValues, DeviceId, PermitId, Image, Enforcements}) and "KnownImages"
/// ({Sha256 of the image bytes (hex): {PlateNumber, PlateState, Metadata}}), which stands for the
/// plate reader: an image it does not know gives a read without a plate, to be corrected by hand.
/// Answers follow the client's case-sensitive JSON: PascalCase names, enums as numbers.
/// </summary>
public static class PluginAlpr
{
    private const int ValidPermit = 0, NoPermit = 1, NoValidation = 2;
    private const int Restriction = 1;

    public static Resp Handle(PluginCall call)
    {
        var s = call.Segments;
        var store = call.Store;
        if (s.Length == 0) return call.Method == "GET" ? Resp.Ok() : Resp.Error(405, "Not allowed on the role");
        if (!s[0].Equals("v2", StringComparison.OrdinalIgnoreCase) || s.Length < 2) return null;
        var input = call.Input();
        lock (store.Lock)
        {
            switch (s[1].ToLowerInvariant(), s.Length, call.Method)
            {
                case ("parking", 3, "POST") when s[2].Equals("permits", StringComparison.OrdinalIgnoreCase):
                    return Permits(call, input as JObject ?? new JObject());
                case ("parking", 4, "POST") when s[2].Equals("search", StringComparison.OrdinalIgnoreCase):
                    return Search(call, s[3], input as JObject ?? new JObject());
                case ("history", 4, "GET") when s[2].Equals("device", StringComparison.OrdinalIgnoreCase):
                    return History(call, s[3]);
                case ("history", 4, "GET") when s[2].Equals("image", StringComparison.OrdinalIgnoreCase):
                    return FindRead(call, s[3]) is JObject imageRead ? Resp.Json(new JValue((string)imageRead["Image"] ?? "")) : Resp.NotFound($"Read {s[3]}");
                case ("read", 3, "POST"):
                    return Correct(call, s[2], input as JObject ?? new JObject());
                case ("read", 3, "PUT"):
                    return Enforce(call, s[2], input as JArray ?? new JArray());
                case ("read", 3, "DELETE"):
                {
                    if (FindRead(call, s[2]) is not JObject read) return Resp.NotFound($"Read {s[2]}");
                    read.Remove();
                    return new Resp(200, "");
                }
                default:
                    return null;
            }
        }
    }

    private static JArray List(PluginCall call, string name) => call.Data[name] as JArray ?? (JArray)(call.Data[name] = new JArray());

    private static JObject FindRead(PluginCall call, string id) =>
        List(call, "Reads").OfType<JObject>().FirstOrDefault(r => string.Equals((string)r["ReadId"], id, StringComparison.OrdinalIgnoreCase));

    private static JObject FindPermit(PluginCall call, string id) =>
        List(call, "Permits").OfType<JObject>().FirstOrDefault(p => string.Equals((string)p["Id"], id, StringComparison.OrdinalIgnoreCase));

    private static JObject Brief(JObject permit) => new() { ["Id"] = (string)permit["Id"], ["Name"] = (string)permit["Name"], ["Type"] = (int?)permit["Type"] ?? 0 };

    /// <summary>{Longitude, Latitude} → {Current: permits whose area holds the position, nearest first; Others: the rest by name}.</summary>
    private static Resp Permits(PluginCall call, JObject position)
    {
        var latitude = (double?)position["Latitude"];
        var longitude = (double?)position["Longitude"];
        var permits = List(call, "Permits").OfType<JObject>().ToList();
        double Distance(JObject p) => latitude == null || longitude == null || p["Latitude"] == null ? double.MaxValue
            : Meters(latitude.Value, longitude.Value, (double)p["Latitude"], (double)p["Longitude"]);
        var current = permits.Where(p => Distance(p) <= ((double?)p["RadiusMeters"] ?? 0)).OrderBy(Distance).ToList();
        return Resp.Json(new JObject
        {
            ["Current"] = new JArray(current.Select(Brief)),
            ["Others"] = new JArray(permits.Except(current).OrderBy(p => (string)p["Name"]).Select(Brief)),
        });
    }

    /// <summary>Great-circle distance in metres.</summary>
    private static double Meters(double lat1, double lon1, double lat2, double lon2)
    {
        const double r = 6_371_000;
        double Rad(double d) => d * Math.PI / 180;
        var a = Math.Pow(Math.Sin(Rad(lat2 - lat1) / 2), 2) + Math.Cos(Rad(lat1)) * Math.Cos(Rad(lat2)) * Math.Pow(Math.Sin(Rad(lon2 - lon1) / 2), 2);
        return 2 * r * Math.Asin(Math.Sqrt(a));
    }

    /// <summary>
    /// A photo ({Image base64, Timestamp, DeviceId, DeviceName, Coordinates, Username}) checked
    /// against a permit: the plate read from it is stored as a new read and its ParkingInfo answered.
    /// </summary>
    private static Resp Search(PluginCall call, string permitId, JObject criteria)
    {
        var permit = FindPermit(call, permitId);
        if (permit == null) return Resp.NotFound($"Permit {permitId}");
        var image = (string)criteria["Image"] ?? "";
        byte[] bytes;
        try { bytes = Convert.FromBase64String(image); }
        catch (FormatException) { return Resp.Error(400, "The image is not base64"); }
        if (bytes.Length == 0) return Resp.Error(400, "The image is empty");
        var known = call.Data["KnownImages"]?[Convert.ToHexString(SHA256.HashData(bytes)).ToLowerInvariant()] as JObject;
        var when = DateTimeOffset.TryParse((string)criteria["Timestamp"], out var t) ? t : DateTimeOffset.UtcNow;
        var read = new JObject
        {
            ["ReadId"] = Guid.NewGuid().ToString(),
            ["UserName"] = (string)criteria["Username"] is { Length: > 0 } name ? name : call.Req.Caller.UserName,
            ["PlateNumber"] = (string)known?["PlateNumber"] ?? "",
            ["PlateState"] = (string)known?["PlateState"] ?? "",
            ["TimestampOffset"] = when.ToString("o"),
            ["Latitude"] = criteria["Coordinates"]?["Latitude"],
            ["Longitude"] = criteria["Coordinates"]?["Longitude"],
            ["Metadata"] = (string)known?["Metadata"] ?? "",
            ["OriginalValues"] = "",
            ["DeviceId"] = (string)criteria["DeviceId"] ?? "",
            ["DeviceName"] = (string)criteria["DeviceName"] ?? "",
            ["PermitId"] = permit["Id"],
            ["Image"] = image,
            ["Enforcements"] = new JArray(),
        };
        List(call, "Reads").Add(read);
        return Resp.Json(Info(call, read));
    }

    /// <summary>The reads of a device, newest first, at most "limit", those of "plateNumber" only when given.</summary>
    private static Resp History(PluginCall call, string deviceId)
    {
        var limit = int.TryParse(call.Query.GetValueOrDefault("limit"), out var l) && l > 0 ? l : int.MaxValue;
        var plate = call.Query.GetValueOrDefault("plateNumber");
        var reads = List(call, "Reads").OfType<JObject>()
            .Where(r => string.Equals((string)r["DeviceId"], deviceId, StringComparison.OrdinalIgnoreCase))
            .Where(r => string.IsNullOrEmpty(plate) || ((string)r["PlateNumber"] ?? "").Contains(plate, StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(r => DateTimeOffset.TryParse((string)r["TimestampOffset"], out var at) ? at : DateTimeOffset.MinValue)
            .Take(limit);
        return Resp.Json(new JArray(reads.Select(r => Info(call, r))));
    }

    /// <summary>A corrected read (ReadInfo): plate, state, metadata and original values are kept; the permit check is done again.</summary>
    private static Resp Correct(PluginCall call, string id, JObject readInfo)
    {
        var read = FindRead(call, id);
        if (read == null) return Resp.NotFound($"Read {id}");
        if ((string)readInfo["ReadId"] is string given && !string.Equals(given, id, StringComparison.OrdinalIgnoreCase)) return Resp.Error(400, "The read id does not match");
        foreach (var field in new[] { "PlateNumber", "PlateState", "Metadata", "OriginalValues" })
        {
            if (readInfo[field] != null && readInfo[field].Type != JTokenType.Null) read[field] = (string)readInfo[field];
        }
        return Resp.Json(Info(call, read));
    }

    /// <summary>[{EntityId, EnforcementStatus}]: what the user decided on the read, none when the read as a whole
    /// is accepted (as the app sends it); answers 200 with no body.</summary>
    private static Resp Enforce(PluginCall call, string id, JArray enforced)
    {
        var read = FindRead(call, id);
        if (read == null) return Resp.NotFound($"Read {id}");
        var stored = read["Enforcements"] as JArray ?? new JArray();
        foreach (JObject item in enforced)
        {
            foreach (var old in stored.Where(e => (string)e["EntityId"] == (string)item["EntityId"]).ToList()) old.Remove();
            stored.Add(new JObject { ["EntityId"] = item["EntityId"], ["EnforcementStatus"] = item["EnforcementStatus"], ["By"] = call.UserId, ["AtUtc"] = DateTime.UtcNow });
        }
        read["Enforcements"] = stored;
        return new Resp(200, "");
    }

    /// <summary>ParkingInfo {ReadInfo, PermitInfo, HotlistsMatches} of a stored read.</summary>
    private static JObject Info(PluginCall call, JObject read)
    {
        var plate = Normalize((string)read["PlateNumber"]);
        var permit = FindPermit(call, (string)read["PermitId"]);
        bool Listed(JObject holder) => (holder["Plates"] as JArray ?? new JArray()).Any(p => Normalize((string)p["PlateNumber"]) == plate
            && (string.IsNullOrEmpty((string)p["PlateState"]) || string.IsNullOrEmpty((string)read["PlateState"]) || string.Equals((string)p["PlateState"], (string)read["PlateState"], StringComparison.OrdinalIgnoreCase)));
        int status;
        if (plate.Length == 0 || permit == null) status = NoValidation;
        else
        {
            var listed = Listed(permit);
            // A permit lists the plates allowed; a restriction lists the plates exempted from it.
            status = listed || ((int?)permit["Type"] == Restriction && (bool?)permit["ExemptByDefault"] == true) ? ValidPermit : NoPermit;
        }
        return new JObject
        {
            ["ReadInfo"] = new JObject
            {
                ["ReadId"] = read["ReadId"],
                ["UserName"] = read["UserName"],
                ["PlateNumber"] = read["PlateNumber"],
                ["PlateState"] = read["PlateState"],
                ["TimestampOffset"] = read["TimestampOffset"],
                ["Latitude"] = read["Latitude"],
                ["Longitude"] = read["Longitude"],
                ["Metadata"] = read["Metadata"] ?? "",
                ["OriginalValues"] = read["OriginalValues"] ?? "",
            },
            ["PermitInfo"] = new JObject
            {
                ["HasValidPermit"] = status == ValidPermit,
                ["PermitName"] = (string)permit?["Name"] ?? "",
                ["ValidationStatus"] = status,
            },
            ["HotlistsMatches"] = new JArray(plate.Length == 0 ? Enumerable.Empty<JObject>() : List(call, "Hotlists").OfType<JObject>().Where(Listed)
                .Select(h => new JObject { ["Id"] = h["Id"], ["Name"] = h["Name"], ["Color"] = h["Color"] })),
        };
    }

    /// <summary>Plates compare without spaces, dashes or case.</summary>
    private static string Normalize(string plate) => new string((plate ?? "").Where(char.IsLetterOrDigit).Select(char.ToUpperInvariant).ToArray());
}
