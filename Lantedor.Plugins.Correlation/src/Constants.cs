using Lantedor.Plugins.Correlation.Searching;
using System;
using System.Collections.Generic;

namespace Lantedor.Plugins.Correlation
{
    /// <summary>
    /// Contains a set of constants used by the correlation plugin
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Defines the correlation plugin GUID used for all data sources
        /// </summary>
        public static readonly Guid CorrelationPluginId = new Guid("da609b7a-2eb8-4346-ad58-8bc3c61e490c");

        /// <summary>
        /// Property name used to designate the security center event type in a correlation datum.
        /// </summary>
        public static readonly SupportedExtendedAttributeSearchTerm SecurityCenterEventTypeSearchTerm =
            SupportedExtendedAttributeSearchTerm.BuildString("SecurityCenterEventType", "Event Type", false);

        /// <summary>
        /// Property name used to designate the region in a correlation datum.
        /// </summary>
        public static readonly SupportedExtendedAttributeSearchTerm RegionSearchTerm =
            SupportedExtendedAttributeSearchTerm.BuildRegion(true);

        /// <summary>
        /// Static class containing the different custom entity types
        /// </summary>
        public static class CustomEntityTypes
        {
            /// <summary>
            /// Rule entity type GUID
            /// </summary>
            public static readonly Guid CorrelationRuleCustomEntityId = new Guid("a3851df6-ae26-4208-b20a-848ef9eb68b1");

            /// <summary>
            /// LPR registration entity type GUID
            /// </summary>
            public static readonly Guid CorrelationRegistrationsDocumentEntityId = new Guid("59386b4a-ffe7-4478-9939-1f2ba7955877");
        }

        /// <summary>
        /// Static class containing all the query IDs used by the correlation system
        /// </summary>
        public static class QueryIds
        {
            /// <summary>
            /// GUID of the query that returns all default correlated data. Returns Results.
            /// </summary>
            public static readonly Guid GetAllDefaultCorrelatedDataQueryGuid = new Guid("d01c63af-1f22-48cf-b996-99312b247272");

            /// <summary>
            /// GUID of the query that returns all correlated data. Returns Results.
            /// </summary>
            public static readonly Guid GetAllCorrelatedDataQueryGuid = new Guid("94c7e701-5309-4352-a9e1-f56c2c8ef712");

            /// <summary>
            /// GUID of the query that lists all datasources. Returns Datasources.
            /// </summary>
            public static readonly Guid ListAllDatasourcesQueryGuid = new Guid("6eb0058d-11bf-4668-a468-dc03387c5ae9");

            /// <summary>
            /// GUID of the query that gets datasources status. Returns Status.
            /// </summary>
            public static readonly Guid GetDatasourcesStatusQueryGuid = new Guid("417885f1-8648-473f-8f56-aca365e83ee9");

            /// <summary>
            /// GUID of the query that returns extended information for a Datum or DataCollection
            /// <para>Returns Results</para>
            /// </summary>
            public static readonly Guid GetExtendedInformationQueryGuid = new Guid("ef1201e2-6959-44fe-b651-ad1432268655");

            /// <summary>
            /// GUID of the query that returns all correlated data filtered by types. I should use Datum.TypeId as filter.
            /// <para>Returns Results</para>
            /// </summary>
            public static readonly Guid GetCorrelatedDataForTypesQueryGuid = new Guid("aeb9eb48-40bc-4346-8137-e1172011286f");

            /// <summary>
            /// GUID of the query that returns all default correlated data filtered by types. I should use Datum.TypeId as filter.
            /// <para>Returns Results</para>
            /// </summary>
            public static readonly Guid GetDefaultCorrelatedDataForTypesQueryGuid = new Guid("899414c8-b640-4df9-aac1-2cbc9006846a");

            /// <summary>
            /// GUID of the query that returns all the datasources's registrations
            /// </summary>
            public static readonly Guid GetCorrelationDatasourceRegistrationsQueryGuid = new Guid("d4d1d71a-2dc4-4103-821b-b00d08a413f1");

            /// <summary>
            /// GUID of the query that returns correlation rules. Returns Rules.
            /// </summary>
            public static readonly Guid ListAllSearchRulesQueryGuid = new Guid("bf2c8900-d1d8-49b7-8314-8573b89716f4");

            /// <summary>
            /// GUID of the query that returns corelation sources
            /// </summary>
            public static readonly Guid GetCorrelationSourcesQueryGuid = new Guid("ebcc5602-820b-4506-95d1-80a274c0e15e");

            /// <summary>
            /// LPR plate report GUID
            /// </summary>
            public static readonly Guid PlateMatchReportId = new Guid("e2e0c168-49d7-4975-ba90-e84bc5558ab9");

            /// <summary>
            /// Query GUID to get the query summary. Returns a single text.
            /// </summary>
            public static readonly Guid GenerateQuerySummaryQueryGuid = new Guid("40727efa-c8dd-44af-a9d2-a107b65dbef7");

            /// <summary>
            /// GUID of the report that returns datums by id. Returns DataRows.
            /// </summary>
            public static readonly Guid GetDatumsByIdReportId = new Guid("d01c63af-1f22-48cf-b996-99312b247273");

            /// <summary>
            /// Default text search report id.
            /// </summary>
            public static readonly Guid DefaultTextSearchReportId = new Guid("d01c63af-1f22-48cf-b996-99312b247274");
        }

        /// <summary>
        /// Static class containing all the query IDs used by the correlation 'rule' system
        /// </summary>
        public static class RuleQueries
        {
            /// <summary>
            /// GUID of the query that executes a search rule.
            /// </summary>
            public static readonly Guid ExecuteCorrelationRuleQueryGuid = new Guid("86fcb238-d174-4271-900a-2c1b932e9448");

            /// <summary>
            /// GUID of the query that lists existing correlation rules. 
            /// </summary>
            public static readonly Guid ListCorrelationRulesQueryGuid = new Guid("259c0a63-e356-4158-9426-3a3abee04017");
        }

        /// <summary>
        /// Well known and predefined correlatable types.
        /// </summary>
        public static class PredefinedCorrelatableTypes
        {
            /// <summary>
            /// Name of the Gunshot type
            /// </summary>
            public const string GunshotName = "Gunshot";

            /// <summary>
            /// Name of the Shot spotter event type
            /// </summary>
            public const string ShotSpotterEventName = "Shot spotter event";

            /// <summary>
            /// Name of the LPR read type
            /// </summary>
            public const string LprReadName = "LPR read";

            /// <summary>
            /// Name of the LPR hit type
            /// </summary>
            public const string LprHitName = "LPR hit";

            /// <summary>
            /// Name of the Arrest type
            /// </summary>
            public const string ArrestName = "Arrest";

            /// <summary>
            /// Name of the Gang type
            /// </summary>
            public const string GangName = "Gang";

            /// <summary>
            /// Name of the Gang member type
            /// </summary>
            public const string GangMemberName = "Gang member";

            /// <summary>
            /// Name of the Gang associate type
            /// </summary>
            public const string GangAssociateName = "Gang associate";

            /// <summary>
            /// Name of CAD call type
            /// </summary>
            public const string CadCallName = "CAD call (PD)";

            /// <summary>
            /// Name of CAD call type
            /// </summary>
            public const string FireCadCallName = "CAD call (FD)";

            /// <summary>
            /// Name of Social media type
            /// </summary>
            public const string SocialMediaName = "Social media";

            /// <summary>
            /// Name of Camera event type
            /// </summary>
            public const string CameraEventName = "Camera event";

            /// <summary>
            /// Name of Access control event type
            /// </summary>
            public const string AccessControlEventName = "Access control event";

            /// <summary>
            /// Name of Health monitoring event type
            /// </summary>
            public const string HealthMonitoringName = "Health monitoring event";

            /// <summary>
            /// Name of Parolee type
            /// </summary>
            public const string ParoleeName = "Parolee";

            /// <summary>
            /// Name of Major case type
            /// </summary>
            public const string MajorCaseName = "Major case";

            /// <summary>
            /// Name of Incident type
            /// </summary>
            public const string IncidentName = "Incident report";

            /// <summary>
            /// Name of Traffic stop type
            /// </summary>
            public const string TrafficStopName = "Traffic stop";

            /// <summary>
            /// Name of Gun offender type
            /// </summary>
            public const string GunOffenderName = "Gun offender";

            /// <summary>
            /// Name of Sex offender type
            /// </summary>
            public const string SexOffenderName = "Sex offender";

            /// <summary>
            /// Name of Police unit type
            /// </summary>
            public const string PoliceUnitName = "Police unit";

            /// <summary>
            /// Name of Licensed business type
            /// </summary>
            public const string LicensedBusinessName = "Licensed business";

            /// <summary>
            /// Name of Entity location type
            /// </summary>
            public const string EntityLocationTypeName = "Entities";

            /// <summary>
            /// Gunshot type
            /// </summary>
            public static readonly Guid Gunshot = new Guid("01374019-b6e1-44dd-beae-25e422550bec");

            /// <summary>
            /// Shot spotter type
            /// </summary>
            public static readonly Guid ShotSpotterEvent = new Guid("a63ed938-970f-4a65-9b9d-7c1ea23491a7");

            /// <summary>
            /// LPR read type
            /// </summary>
            public static readonly Guid LprRead = new Guid("7cc2058e-dd0a-4ff0-8cdd-ca86b24ad66d");

            /// <summary>
            /// LPR hit type
            /// </summary>
            public static readonly Guid LprHit = new Guid("3e30f621-4843-4f01-bd6d-347849d0297c");

            /// <summary>
            /// Arrest type
            /// </summary>
            public static readonly Guid Arrest = new Guid("8957b022-4b9b-4756-982c-4b449ceeb08d");

            /// <summary>
            /// Gang type
            /// </summary>
            public static readonly Guid Gang = new Guid("89b46bec-5cc9-47d4-8242-c90a160c9159");

            /// <summary>
            /// Gang member type
            /// </summary>
            public static readonly Guid GangMember = new Guid("d96b674c-2251-493d-b997-d5e7a5e4b837");

            /// <summary>
            /// Gang associate type
            /// </summary>
            public static readonly Guid GangAssociate = new Guid("abaa236e-300c-407d-a2a9-e9547ddd3cbf");

            /// <summary>
            /// CAD call type
            /// </summary>
            public static readonly Guid CadCall = new Guid("0a147857-1cde-4aa4-88cf-eb7a19d5fb5e");

            /// <summary>
            /// CAD call type
            /// </summary>
            public static readonly Guid FireCadCall = new Guid("0a147857-1cde-4aa4-88cf-eb7a19d5fb5f");

            /// <summary>
            /// Social media type
            /// </summary>
            public static readonly Guid SocialMedia = new Guid("e331f1f7-6f59-499c-94e0-b2afbd23ed9b");

            /// <summary>
            /// Camera event type
            /// </summary>
            public static readonly Guid CameraEvent = new Guid("3b2e4b72-4bfe-4e1d-b6e3-f6d6791dd6f0");

            /// <summary>
            /// Access control event type
            /// </summary>
            public static readonly Guid AccessControlEvent = new Guid("628c789a-4c0a-4d1f-ba1b-8383c573ee9b");

            /// <summary>
            /// Health monitoring event type
            /// </summary>
            public static readonly Guid HealthMonitoringEvent = new Guid("8d0f6a8f-662a-4a90-96e3-9bc8324bc5b3");

            /// <summary>
            /// Parolee type
            /// </summary>
            public static readonly Guid Parolee = new Guid("c717f349-b4f9-40ac-9221-984b69837063");

            /// <summary>
            /// Major case type
            /// </summary>
            public static readonly Guid MajorCase = new Guid("6341b1f5-c1bb-4b48-86f7-a0b63d43fca7");

            /// <summary>
            /// Incident type
            /// </summary>
            public static readonly Guid Incident = new Guid("b0589a87-6e9b-4e51-bc7a-3b5f6d021d1a");

            /// <summary>
            /// Traffic stop type
            /// </summary>
            public static readonly Guid TrafficStop = new Guid("2c9edc77-c0bb-42c1-99ac-b4c07afebc2c");

            /// <summary>
            /// Gun offender type
            /// </summary>
            public static readonly Guid GunOffender = new Guid("409a3c91-7d2c-4c8b-b622-88c663f7aa74");

            /// <summary>
            /// Sex offender type
            /// </summary>
            public static readonly Guid SexOffender = new Guid("bee80f95-d6a1-4b12-9ef8-f9d1b21c8e7a");

            /// <summary>
            /// Police unit type
            /// </summary>
            public static readonly Guid PoliceUnit = new Guid("d21d9aa8-665f-42de-a905-c4f728711cc3");

            /// <summary>
            /// Licensed business type
            /// </summary>
            public static readonly Guid LicensedBusiness = new Guid("e5da70d7-29e7-4c96-9b4b-b6869238d878");

            /// <summary>
            /// Entity location type
            /// </summary>
            public static readonly Guid EntityLocationType = new Guid("e205ee2d-c132-43ec-b52a-10401ba294c9");

            /// <summary>
            /// Data types list
            /// </summary>
            public static readonly IReadOnlyList<Models.DataType> DataTypes = new List<Models.DataType>
            {
                Models.DataType.Build(Gunshot, GunshotName),
                Models.DataType.Build(LprRead, LprReadName),
                Models.DataType.Build(LprHit, LprHitName),
                Models.DataType.Build(Arrest, ArrestName),
                Models.DataType.Build(Gang, GangName),
                Models.DataType.Build(GangMember, GangMemberName),
                Models.DataType.Build(GangAssociate, GangAssociateName),
                Models.DataType.Build(CadCall, CadCallName),
                Models.DataType.Build(SocialMedia, SocialMediaName),
                Models.DataType.Build(CameraEvent, CameraEventName),
                Models.DataType.Build(AccessControlEvent, AccessControlEventName),
                Models.DataType.Build(Parolee, ParoleeName),
                Models.DataType.Build(MajorCase, MajorCaseName),
                Models.DataType.Build(Incident, IncidentName),
                Models.DataType.Build(TrafficStop, TrafficStopName),
                Models.DataType.Build(GunOffender, GunOffenderName),
                Models.DataType.Build(SexOffender, SexOffenderName),
                Models.DataType.Build(PoliceUnit, PoliceUnitName),
                Models.DataType.Build(LicensedBusiness, LicensedBusinessName),
                Models.DataType.Build(FireCadCall, FireCadCallName),
                Models.DataType.Build(EntityLocationType, EntityLocationTypeName)
            };
        }

        /// <summary>
        /// Keys used to retreive well known object from a ExtendedInformation bag
        /// </summary>
        public static class PredefinedExtendedInformationKeys
        {
            /// <summary>
            /// The mugshot front key (GUID)
            /// </summary>
            public const string MugshotFront = "_mugshot_front";

            /// <summary>
            /// The mugshot side key (GUID)
            /// </summary>
            public const string MugshotSide = "_mugshot_side";

            /// <summary>
            /// The mugshot other key (GUID)
            /// <para>Used if you want to return a Bitmap.</para>
            /// </summary>
            public const string MugshotOther = "_mugshot_other";

            /// <summary>
            /// Gets the cad history
            /// </summary>
            public const string CadHistory = "History";

            /// <summary>
            /// Gets the cad narrative
            /// </summary>
            public const string CadNarrative = "Narrative";

            /// <summary>
            /// Geofence id
            /// </summary>
            public const string GeofenceId = "GeofenceId";

            /// <summary>
            /// Context id. Source feature can use it to retreive the context (instead of gpsCoordinates).
            /// </summary>
            public const string EventContextId = "_event_context_id";

            /// <summary>
            /// Name of the datasource that generate the event.
            /// </summary>
            public const string EventSource = "_event_source";

            /// <summary>
            /// Visibility of the event.
            /// </summary>
            public const string EventVisible = "_event_visible";

            /// <summary>
            /// Key to attach entity id to alarm.
            /// <para>Used as an argument for the dynamic entity datasource</para>
            /// </summary>
            public const string AttachEntityToAlarmKey = "_dynamic_entity_id";

            /// <summary>
            /// Key to pass extra recipients' ids to a dynamic entity datasource.
            /// </summary>
            public const string ExtraRecipientsIds = "_extra_recipients";

            /// <summary>
            /// Key to pass extra procedures' ids to a dynamic entity datasource.
            /// </summary>
            public const string ExtraProcedureIds = "_extra_procedures";

            /// <summary>
            /// Key to pass default text search to a dynamic entity datasource.
            /// </summary>
            public const string DefaultTextSearch = "_default_text_search";
        }
    }
}
