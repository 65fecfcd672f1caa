namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Field and relation names read by the entity models and tasks. Each constant is the wire name it stands for.
    /// </summary>
    public static class Constants
    {
        public const string AccessPointSide = "AccessPointSide";
        public const string AccessPointType = "AccessPointType";
        public const string ActivateGlobalAntiPassback = "ActivateGlobalAntiPassback";
        public const string ActivatePeerToPeer = "ActivatePeerToPeer";
        public const string Cameras = "Cameras";
        public const string DeviceState = "DeviceState";
        public const string Doors = "Doors";
        public const string Elevators = "Elevators";
        public const string ExtensionType = "ExtensionType";
        public const string Extensions = "Extensions";
        public const string Id = "Id";
        public const string KeepHistory = "KeepHistory";
        public const string LogRetentionDays = "LogRetentionDays";
        public const string Parent = "Parent";
        public const string TwoManRuleEnabled = "TwoManRuleEnabled";
        public const string Value = "Value";
    }
}
