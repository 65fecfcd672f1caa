using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    /// <summary>
    /// String constants for device types.
    /// </summary>
    public class DeviceType
    {
        /// <summary>
        /// None type
        /// </summary>
        public const string None = "None";

        /// <summary>
        /// Alarm panel input
        /// </summary>
        public const string AlarmPanelInput = "AlarmPanelInput";

        /// <summary>
        /// Alarm panel output
        /// </summary>
        public const string AlarmPanelOutput = "AlarmPanelOutput";

        /// <summary>
        /// Analog monitor
        /// </summary>
        public const string AnalogMonitor = "AnalogMonitor";

        /// <summary>
        /// Audio decoder
        /// </summary>
        public const string AudioDecoder = "AudioDecoder";

        /// <summary>
        /// Audio encoder
        /// </summary>
        public const string AudioEncoder = "AudioEncoder";

        /// <summary>
        /// Input
        /// </summary>
        public const string Input = "Input";

        /// <summary>
        /// License plate recognition
        /// </summary>
        public const string Lpr = "Lpr";

        /// <summary>
        /// Output
        /// </summary>
        public const string Output = "Output";

        /// <summary>
        /// Reader
        /// </summary>
        public const string Reader = "Reader";

        /// <summary>
        /// Serial
        /// </summary>
        public const string Serial = "Serial";

        /// <summary>
        /// Video encoder
        /// </summary>
        public const string VideoEncoder = "VideoEncoder";

        /// <summary>
        /// Video unit input
        /// </summary>
        public const string VideoUnitInput = "VideoUnitInput";

        /// <summary>
        /// Video unit output
        /// </summary>
        public const string VideoUnitOutput = "VideoUnitOutput";

        /// <summary>
        /// Holds all 14 device types in declaration order. Input and Output are separate values
        /// from AlarmPanelInput, AlarmPanelOutput, VideoUnitInput and VideoUnitOutput. A filter for
        /// all inputs therefore has to list every one of them.
        /// </summary>
        public static List<string> Values { get; private set; } = new List<string> { None, AlarmPanelInput, AlarmPanelOutput, AnalogMonitor, AudioDecoder, AudioEncoder, Input, Lpr, Output, Reader, Serial, VideoEncoder, VideoUnitInput, VideoUnitOutput };
    }
}
