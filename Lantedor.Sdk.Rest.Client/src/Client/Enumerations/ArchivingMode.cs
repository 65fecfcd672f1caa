/*
 * Provides the archiving mode strings Off, Continuous, OnMotionOrManual and Manual, each equal to
 * its identifier, and Values listing them in that order.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Enumerations
{
    public class ArchivingMode
    {
        public const string Off = "Off";

        public const string Continuous = "Continuous";

        public const string OnMotionOrManual = "OnMotionOrManual";

        public const string Manual = "Manual";
        
        public static List<string> Values { get; private set; } = new List<string> { Off, Continuous, OnMotionOrManual, Manual };
    }
}
