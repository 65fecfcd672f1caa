/*
 * Combinable bit flags for optional API features, serialized to JSON by name through
 * JsonStringEnumConverter.
 */
using System;
using System.Text.Json.Serialization;

namespace Lantedor.Mobile.MissionControl.Enums
{
    [JsonConverter(typeof(JsonStringEnumConverter))]
    [Flags]
    public enum WapiFeaturesFlags
    {
        None = 0,
        Base_2_0 = 1,
        ForwardIncidentCommand = 2,
        TransferIncidentCommand = 4,
        PossibleStateTransitionsQuery = 8,
        TriggerWithComment = 16,
        AttachMediaV2 = 32,
        V4 = 64,
        IncidentDocuments = 128,
        IncidentProcedures = 256,
        IncidentHyperlinks = 512,
        /// <summary>
        /// -1 has every bit set, so All contains any flag; for example, All &amp;
        /// IncidentHyperlinks equals IncidentHyperlinks.
        /// </summary>
        All = -1,
    }
}
