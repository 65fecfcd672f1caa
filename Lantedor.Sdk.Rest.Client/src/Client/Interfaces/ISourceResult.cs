/*
 * Extends IReportInstanceResult with further values: Guid identifiers, boolean flags, an integer
 * Version, and several descriptors kept as plain strings.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using System;

    public interface ISourceResult : IReportInstanceResult
    {
        Guid DataType { get; set; }

        Guid SourceRole { get; set; }

        string DataTypeName { get; set; }

        bool IsDynamic { get; set; }

        bool IsEventDriven { get; set; }

        bool SupportsCorrelation { get; set; }

        /// <summary>
        /// Like Descriptor, ReportColumns and Capabilities, this is an unparsed string, so this
        /// interface exposes no inner structure for it.
        /// </summary>
        string SupportedSearchParameters { get; set; }

        string Descriptor { get; set; }

        string SupportedExtendedFields { get; set; }

        string StateManagement { get; set; }

        Guid GeofenceMapId { get; set; }

        int Version { get; set; }

        string ReportColumns { get; set; }

        string RequiredExpansionTypes { get; set; }

        bool IsEnabled { get; set; }

        bool IsInitiallyEnabled { get; set; }

        string Capabilities { get; set; }
    }
}
