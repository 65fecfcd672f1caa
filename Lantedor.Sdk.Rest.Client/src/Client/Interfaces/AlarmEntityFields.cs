/*
 * Collects the property names of an alarm entity as public string constants, on top of the general
 * names it inherits from EntityFields. Each value is the constant's name without its Field suffix,
 * so PriorityField holds "Priority" and AlarmAlarmEntityFields.NameField resolves to the inherited
 * "Name".
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class AlarmEntityFields : EntityFields
    {
        public const string AlarmRecordingTimeField = "AlarmRecordingTime";
        public const string AlarmVideoModeField = "AlarmVideoMode";
        public const string AudioFileField = "AudioFile";
        public const string AutoAckAfterField = "AutoAckAfter";
        public const string CanBeInvestigatedField = "CanBeInvestigated";
        /// <summary>
        /// Holds the same string, "Color", as the ColorField constants of HotlistEntityFields and
        /// PermitRuleEntityFields, each declared separately.
        /// </summary>
        public const string ColorField = "Color";
        public const string CreateIncidentField = "CreateIncident";
        public const string DistributionModeField = "DistributionMode";
        public const string DwellTimeField = "DwellTime";
        public const string EnableProcedureField = "EnableProcedure";
        public const string PlaybackPreTriggerTimeField = "PlaybackPreTriggerTime";
        public const string PreviewDefaultPositionField = "PreviewDefaultPosition";
        public const string PreviewSourceVideoModeField = "PreviewSourceVideoMode";
        public const string PriorityField = "Priority";
        public const string ProcedureField = "Procedure";
        public const string ProtectVideoPeriodField = "ProtectVideoPeriod";
        public const string RearmThresholdField = "RearmThreshold";
    }
}
