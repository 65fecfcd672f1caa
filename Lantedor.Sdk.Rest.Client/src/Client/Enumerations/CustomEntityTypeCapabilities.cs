/*
 * Defines the custom entity type capability strings, from None through MaintenanceMode, each equal
 * to its identifier, with Values listing them in declaration order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class CustomEntityTypeCapabilities
    {
        public const string None = "None";

        public const string CreateDelete = "CreateDelete";

        public const string MapSupport = "MapSupport";

        public const string HasRunningState = "HasRunningState";

        public const string CanBeFederated = "CanBeFederated";

        public const string IsVisible = "IsVisible";

        /// <summary>
        /// MaintenanceMode has the same text as CameraFeatureCapabilties.MaintenanceMode, so the
        /// two compare equal as strings.
        /// </summary>
        public const string MaintenanceMode = "MaintenanceMode";

        public static List<string> Values { get; private set; } = new List<string> { None, CreateDelete, MapSupport, HasRunningState, CanBeFederated, IsVisible, MaintenanceMode };
    }
}
