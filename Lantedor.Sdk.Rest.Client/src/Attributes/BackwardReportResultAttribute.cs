/*
 * Marks code with minimum and maximum versions, parsed by System.Version when the attribute is
 * constructed, which throws on invalid strings.
 */
using System;

namespace Lantedor.Sdk.Rest.Client.Attributes
{
    public class BackwardReportResultAttribute : Attribute
    {
        public Version Min { get; }
        public Version Max { get; }
        public BackwardReportResultAttribute(string minVersion, string maxVersion)
        {
            Min = new Version(minVersion);
            Max = new Version(maxVersion);
        }
    }
}
