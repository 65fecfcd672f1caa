/*
 * Names intrusion unit properties as string constants over those from UnitEntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class IntrusionUnitEntityFields : UnitEntityFields
    {
        /// <summary>
        /// "ACFailure" uses capital AC and the full word Failure, unlike
        /// InterfaceModuleEntityFields.AcFailField.
        /// </summary>
        public const string ACFailureField = "ACFailure";
        public const string BatteryFailureField = "BatteryFailure";
        public const string CapabilitiesField = "Capabilities";
        public const string ClearLogsAfterDownloadField = "ClearLogsAfterDownload";
        public const string CommandPortField = "CommandPort";
        public const string IntrusionUnitIdField = "IntrusionUnitId";
        public const string IsActivatedField = "IsActivated";
        public const string SerialPortField = "SerialPort";
        public const string TamperField = "Tamper";
    }
}
