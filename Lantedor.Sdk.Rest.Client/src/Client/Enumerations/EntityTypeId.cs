/*
 * Holds fixed Guid identifiers for entity kinds, each paired with a string constant of the same
 * text so it can appear where only compile-time constants are allowed, such as attribute arguments
 * or switch cases. Two helpers compare a Guid against these fields. IsType pairs a CLR type's
 * simple name with one expected identifier, and IsShape tests membership in a small set of drawing
 * kinds. Both read the static fields at call time, so they see whatever the fields hold when
 * called.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;
/// <summary>
/// Each Guid field is built by parsing its literal once, when the class is first initialized. Guid
/// parsing ignores letter case and accepts the braced form used further down, so equality depends
/// only on the 128-bit value.
/// </summary>
public static class EntityTypeId
{
    public static Guid Area = new("5361E622-411B-4101-8A07-9AF19279EADD");
    public const string AreaString = "5361E622-411B-4101-8A07-9AF19279EADD";

    public static Guid Camera = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E6");
    public const string CameraString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E6";

    /// <summary>
    /// Many identifiers here share every group except the last one; Camera and Door, for example,
    /// differ only in their final hex digit. Guid.Equals compares the whole value, so such
    /// neighbours never match each other.
    /// </summary>
    public static Guid Door = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E9");
    public const string DoorString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E9";

    public static Guid Alarm = new("29FC0073-8F91-4D0A-A30F-EB3CBDAC69F6");
    public const string AlarmString = "29FC0073-8F91-4D0A-A30F-EB3CBDAC69F6";

    public static Guid Device = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE113");
    public const string DeviceString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE113";

    public static Guid IntrusionArea = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE112");
    public const string IntrusionAreaString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE112";

    public static Guid Zone = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE111");
    public const string ZoneString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE111";

    public static Guid LPRUnit = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE114");
    public const string LPRUnitString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE114";

    public static Guid LPRDevice = new("38DA933C-2B98-4B99-ADA4-A7DD2EF87CD2");
    public const string LPRDeviceString = "38DA933C-2B98-4B99-ADA4-A7DD2EF87CD2";

    public static Guid Ellipse = new("79112DA3-3D3F-443E-8109-F2EA29D85035");
    public const string EllipseString = "79112DA3-3D3F-443E-8109-F2EA29D85035";

    public static Guid Rectangle = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE119");
    public const string RectangleString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE119";

    public static Guid Line = new("DC2D9DD8-4C27-4E9B-B62F-63D04CFC1019");
    public const string LineString = "DC2D9DD8-4C27-4E9B-B62F-63D04CFC1019";

    public static Guid Image = new("0907310E-CA60-40AD-98C1-C4B6E5D1359C");
    public const string ImageString = "0907310E-CA60-40AD-98C1-C4B6E5D1359C";

    public static Guid Macro = new("57537B1D-81AA-42F9-8E27-1B9E689B37E4");
    public const string MacroString = "57537B1D-81AA-42F9-8E27-1B9E689B37E4";

    public static Guid Map = new("B23BD887-1EFF-41AA-8152-9EF204A365C5");
    public const string MapString = "B23BD887-1EFF-41AA-8152-9EF204A365C5";

    public static Guid Reader = new("71A9A544-8400-429B-84DA-4E7E21C6A661");
    public const string ReaderString = "71A9A544-8400-429B-84DA-4E7E21C6A661";

    public static Guid Sequence = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E7");
    public const string SequenceString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE1E7";

    public static Guid Text = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE118");
    public const string TextString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE118";

    public static Guid TilePlugin = new("4C127AAB-04CC-4C7C-9898-2808708DDF58");
    public const string TilePluginString = "4C127AAB-04CC-4C7C-9898-2808708DDF58";

    public static Guid CustomEntity = new("B815E823-F5A1-4D87-8045-9DF2FB07BCF7");
    public const string CustomEntityString = "B815E823-F5A1-4D87-8045-9DF2FB07BCF7";

    public static Guid Polygon = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE120");
    public const string PolygonString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE120";

    public static Guid Cluster = new("DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE121");
    public const string ClusterString = "DC2D9DD8-4E9F-4F84-9E3C-3A187C6FE121";

    public static Guid AccessControlUnit = new("8F9D6059-AA93-435C-8438-2D1355AF336D");
    public const string AccessControlUnitString = "8F9D6059-AA93-435C-8438-2D1355AF336D";

    public static Guid ParkingZone = new("F6BA1729-595B-4B13-A5A2-492430BADB6B");
    public const string ParkingZoneString = "F6BA1729-595B-4B13-A5A2-492430BADB6B";

    public static Guid TileLayout = new("E37FC92D-57EA-432F-8436-4A09D58D9BB0");
    public const string TileLayoutString = "E37FC92D-57EA-432F-8436-4A09D58D9BB0";

    public static Guid MobileUser = new("C3331B66-011A-4AEE-A13D-121D8602DA60");
    public const string MobileUserString = "C3331B66-011A-4AEE-A13D-121D8602DA60";

    /// <summary>
    /// This field and Correlation are readonly, unlike the others here, and their string constants
    /// keep the braces. The string text therefore differs from the bare form used by most
    /// constants, even though parsing yields an ordinary Guid.
    /// </summary>
    public static readonly Guid MobileApp = new("{7FAE4449-E93C-4A5A-82DA-3B1DFF04F7A7}");
    public const string MobileAppString = "{7FAE4449-E93C-4A5A-82DA-3B1DFF04F7A7}";

    public static readonly Guid Correlation = new("{42FCB67E-63DE-4CEE-A7D6-5D297A5B7E86}");
    public const string CorrelationString = "{42FCB67E-63DE-4CEE-A7D6-5D297A5B7E86}";

    public static Guid ActionPlan = new("A6A1167C-1FB3-4728-9CD6-DD1CF60B890D");
    public const string ActionPlanString = "A6A1167C-1FB3-4728-9CD6-DD1CF60B890D";

    public static Guid Patroller = new("{741C22C8-3E1C-4E0C-932B-5610ABF0B96C}");
    public const string PatrollerString = "{741C22C8-3E1C-4E0C-932B-5610ABF0B96C}";

    /// <summary>
    /// Returns true only when both the type's simple Name and the given identifier match one of the
    /// listed pairs. Namespace and assembly are ignored, and the name comparison is ordinal and
    /// case-sensitive. For example, a class named CameraEntity with EntityTypeId.Camera gives true,
    /// while the same class with EntityTypeId.Door gives false, as does any identifier without a
    /// pair here, such as Device.
    /// </summary>
    public static bool IsType(Guid type, Type entity)
    {
        // A null type cannot match any name, so it yields false instead of throwing on
        // entity.Name.
        if (entity == null)
            return false;
        if (entity.Name.Equals("AreaEntity") && type.Equals(EntityTypeId.Area))
            return true;
        if (entity.Name.Equals("CameraEntity") && type.Equals(EntityTypeId.Camera))
            return true;
        if (entity.Name.Equals("DoorEntity") && type.Equals(EntityTypeId.Door))
            return true;
        if (entity.Name.Equals("AlarmEntity") && type.Equals(EntityTypeId.Alarm))
            return true;
        if (entity.Name.Equals("LprUnitEntity") && type.Equals(EntityTypeId.LPRUnit))
            return true;
        if (entity.Name.Equals("MapEntity") && type.Equals(EntityTypeId.Map))
            return true;
        if (entity.Name.Equals("ZoneEntity") && type.Equals(EntityTypeId.Zone))
            return true;
        if (entity.Name.Equals("TileLayoutEntity") && type.Equals(EntityTypeId.TileLayout))
            return true;
        // From here on the expected names carry no Entity suffix, so a type must be named exactly
        // MobileUser, ActionPlan or Patroller to match.
        if (entity.Name.Equals("MobileUser") && type.Equals(EntityTypeId.MobileUser))
            return true;
        if (entity.Name.Equals("ActionPlan") && type.Equals(EntityTypeId.ActionPlan))
            return true;
        if (entity.Name.Equals("Patroller") && type.Equals(EntityTypeId.Patroller))
            return true;

        // Reached when no pair matched, including a known name combined with the wrong identifier.
        return false;
    }

    /// <summary>
    /// Area counts as a shape here, alongside Polygon, Ellipse, Line and Rectangle. For example,
    /// IsShape(EntityTypeId.Area) is true while IsShape(EntityTypeId.Map) is false. The OR chain
    /// stops at the first equal identifier.
    /// </summary>
    public static bool IsShape(Guid typeId)
    {
        return typeId.Equals(EntityTypeId.Polygon) || typeId.Equals(EntityTypeId.Ellipse) || typeId.Equals(EntityTypeId.Line) || typeId.Equals(EntityTypeId.Rectangle) || typeId.Equals(EntityTypeId.Area);
    }
}
