/*
 * Names 34 report types as string constants equal to their identifiers and lists them in Values in
 * declaration order. Several names form families that share a prefix, such as the six Correlation
 * names and the three Intrusion names. The ById forms ReadById, HitById and CorrelationDatumsById
 * are separate entries beside the plain names. Only exact, case-sensitive matching against Values
 * picks a single type.
 */
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations;

public class ReportTypes {
    /// <summary>
    /// The order here matches the constant declarations. CorrelationAggregate sits apart from the
    /// other Correlation names, near the end, so code that assumes a family is contiguous in the
    /// list would miss it.
    /// </summary>
    public static List<string> Values { get; private set; } = new List<string> { 
            Alarms,
            Bookmarks,
            VideoSequences,
            CameraEvents,
            HealthEvents,
            AuditTrails,
            DoorActivities,
            CardholderActivities,
            AreaActivities,
            CredentialActivities,
            Reads,
            ReadById,
            VisitorActivities,
            Motions,
            CustomReport,
            Macros,
            Hits,
            HitById,
            ActivityTrails,
            Incidents,
            Correlation,
            CorrelationListDataSources,
            CorrelationExtendedField,
            CorrelationDefaultText,
            CorrelationDatumsById,
            Geocode,
            SoftwareZoneActivities,
            HardwareZoneActivities,
            CorrelationAggregate,
            CardholderLastAccess,
            CredentialLastAccess,
            IntrusionArea,
            IntrusionInput,
            IntrusionUnit,
    };

    public const string Alarms = "Alarms";
    public const string Bookmarks = "Bookmarks";
    public const string VideoSequences = "VideoSequences";
    public const string CameraEvents = "CameraEvents";
    public const string HealthEvents = "HealthEvents";
    public const string AuditTrails = "AuditTrails";
    public const string DoorActivities = "DoorActivities";
    public const string CardholderActivities = "CardholderActivities";
    public const string AreaActivities = "AreaActivities";
    public const string CredentialActivities = "CredentialActivities";
    /// <summary>
    /// Reads and ReadById are two distinct names, and so are Hits and HitById. A StartsWith("Read")
    /// test matches both of the first pair.
    /// </summary>
    public const string Reads = "Reads";
    public const string ReadById = "ReadById";
    public const string VisitorActivities = "VisitorActivities";
    public const string Motions = "Motions";
    public const string CustomReport = "CustomReport";
    public const string Macros = "Macros";
    public const string Hits = "Hits";
    public const string HitById = "HitById";
    public const string ActivityTrails = "ActivityTrails";
    public const string Incidents = "Incidents";
    /// <summary>
    /// A StartsWith("Correlation") test matches six names: this one, the four that follow, and
    /// CorrelationAggregate.
    /// </summary>
    public const string Correlation = "Correlation";
    public const string CorrelationListDataSources = "CorrelationListDataSources";
    public const string CorrelationExtendedField = "CorrelationExtendedField";
    public const string CorrelationDefaultText = "CorrelationDefaultText";
    public const string CorrelationDatumsById = "CorrelationDatumsById";
    public const string Geocode = "Geocode";
    public const string SoftwareZoneActivities = "SoftwareZoneActivities";
    public const string HardwareZoneActivities = "HardwareZoneActivities";
    public const string CorrelationAggregate = "CorrelationAggregate";
    /// <summary>
    /// CardholderLastAccess and CredentialLastAccess are separate names from CardholderActivities
    /// and CredentialActivities above.
    /// </summary>
    public const string CardholderLastAccess = "CardholderLastAccess";
    public const string CredentialLastAccess = "CredentialLastAccess";
    /// <summary>
    /// The three Intrusion names close the list, at indexes 31 to 33.
    /// </summary>
    public const string IntrusionArea = "IntrusionArea";
    public const string IntrusionInput = "IntrusionInput";
    public const string IntrusionUnit = "IntrusionUnit";
}
