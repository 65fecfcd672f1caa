using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace;

/// <summary>
/// Tells the kind of a map object: its entity type name (the names map object providers and the
/// map filter use, e.g. "Cameras") and whether it is a shape or a text.
/// </summary>
public static class MapObjectExtensions
{
    private const string ShapesEntityTypeName = "Shapes";

    private static readonly Dictionary<string, Guid[]> MapObjectTypesByEntityTypeName = new(StringComparer.Ordinal)
    {
        ["Areas"] = [EntityTypeId.Area],
        ["Alarms"] = [EntityTypeId.Alarm],
        ["Cameras"] = [EntityTypeId.Camera],
        ["Doors"] = [EntityTypeId.Door],
        ["LprUnits"] = [EntityTypeId.LPRUnit, EntityTypeId.LPRDevice],
        ["Sequences"] = [EntityTypeId.Sequence],
        ["TileLayouts"] = [EntityTypeId.TileLayout],
        ["TilePlugins"] = [EntityTypeId.TilePlugin],
        ["Macros"] = [EntityTypeId.Macro],
        ["ActionPlan"] = [EntityTypeId.ActionPlan],
        ["Patrollers"] = [EntityTypeId.Patroller],
        ["Applications"] = [EntityTypeId.MobileApp, EntityTypeId.MobileUser],
        ["Correlation"] = [EntityTypeId.Correlation],
        ["IntrusionAreas"] = [EntityTypeId.IntrusionArea],
        ["Devices"] = [EntityTypeId.Device],
        ["MCIncident"] = [Lantedor.Mobile.Interfaces.Constants.MCIncidentEntityTypeId],
        [ShapesEntityTypeName] = [EntityTypeId.Polygon, EntityTypeId.Rectangle, EntityTypeId.Ellipse, EntityTypeId.Line, EntityTypeId.Text],
    };

    /// <summary>
    /// Gets the entity type name of the map object (e.g. "Cameras", "Shapes"); null for a type no
    /// provider names.
    /// </summary>
    public static string GetEntityTypeName(this IMapObject mapObject)
    {
        if (mapObject is null)
            return null;

        foreach (var (name, types) in MapObjectTypesByEntityTypeName)
        {
            if (types.Contains(mapObject.Type))
                return name;
        }

        return null;
    }

    /// <summary>
    /// Gets the map object types of an entity type name; none for a name no provider gives.
    /// </summary>
    public static IEnumerable<Guid> GetMapObjectTypeIdsFromEntityType(this string entityTypeName)
        => entityTypeName is not null && MapObjectTypesByEntityTypeName.TryGetValue(entityTypeName, out var types) ? types : [];

    /// <summary>Gets whether the map object is a shape (polygon, rectangle, ellipse, line, area).</summary>
    public static bool IsShape(this IMapObject mapObject) => mapObject is not null && EntityTypeId.IsShape(mapObject.Type);

    /// <summary>Gets whether the map object is a text written on the map.</summary>
    public static bool IsText(this IMapObject mapObject) => mapObject is not null && mapObject.Type.IsText();

    /// <summary>Gets whether the map object type is a text written on the map.</summary>
    public static bool IsText(this Guid mapObjectType) => mapObjectType == EntityTypeId.Text;

    /// <summary>Gets whether the map object type is an ellipse.</summary>
    public static bool IsEllipse(this Guid mapObjectType) => mapObjectType == EntityTypeId.Ellipse;
}
