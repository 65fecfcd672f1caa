/*
 * Turns a camera-sequence report response into typed records. ParseSpecificResponse reads the
 * column layout and rows from the JSON body. It builds one CameraSequence per row, looking up each
 * value by column name. The resulting Sequences list is the one that GetResults hands out under
 * the base result interface.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace Lantedor.Sdk.Rest.Client.Client.Reports;

public class CameraSequenceReportResult : ReportResult, ICameraSequenceReportResult
{
    public List<ICameraSequence> Sequences { get; protected set; }

    public CameraSequenceReportResult() { }

    public CameraSequenceReportResult(JObject obj) : base(obj) {}

    public override IList<IReportInstanceResult> GetResults()
    {
        // Returns a new list of the same objects viewed as IReportInstanceResult. Adding or
        // removing items in it leaves Sequences unchanged.
        return Sequences.Cast<IReportInstanceResult>().ToList();
    }

    protected override void ParseSpecificResponse(JObject body)
    {
        var ci = GetColumn(body);
        var rw = GetRows(body);

        // Replaced on every parse, so parsing another body never adds onto earlier rows.
        Sequences = new List<ICameraSequence>();

        foreach (var row in rw)
        {
            var sequence = new CameraSequence();
            // Each value is looked up under the property's own name through nameof. Renaming a
            // property therefore changes which column it is read from. The column index ci, taken
            // once from the body, is shared by every lookup in the row.
            sequence.CameraGuid = GetSafeValue<Guid>(nameof(CameraSequence.CameraGuid), row, ci);
            sequence.ArchiveSourceGuid = GetSafeValue<Guid>(nameof(CameraSequence.ArchiveSourceGuid), row, ci);
            sequence.StartTime = GetSafeValue<DateTime>(nameof(CameraSequence.StartTime), row, ci);
            sequence.EndTime = GetSafeValue<DateTime>(nameof(CameraSequence.EndTime), row, ci);
            sequence.TimeZone = GetSafeValue<string>(nameof(CameraSequence.TimeZone), row, ci);
            sequence.Capabilities = GetSafeValue<uint>(nameof(CameraSequence.Capabilities), row, ci);
            sequence.EncoderGuid = GetSafeValue<Guid>(nameof(CameraSequence.EncoderGuid), row, ci);
            sequence.UsageGuid = GetSafeValue<Guid>(nameof(CameraSequence.UsageGuid), row, ci);
            sequence.OriginGuid = GetSafeValue<Guid>(nameof(CameraSequence.OriginGuid), row, ci);
            sequence.MediaTypeGuid = GetSafeValue<Guid>(nameof(CameraSequence.MediaTypeGuid), row, ci);
            sequence.OriginType = GetSafeValue<int>(nameof(CameraSequence.OriginType), row, ci);
            sequence.Encrypted = GetSafeValue<bool>(nameof(CameraSequence.Encrypted), row, ci);

            Sequences.Add(sequence);
        }
    }

    /// <summary>
    /// One row of the report. It has a setter for each column that ParseSpecificResponse reads, and
    /// those setters are public so the parser can fill them in.
    /// </summary>
    public class CameraSequence : ReportInstanceResult, ICameraSequence
    {
        public Guid CameraGuid { get; set; }
        public Guid ArchiveSourceGuid { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string TimeZone { get; set; }
        public uint Capabilities { get; set; }
        public Guid EncoderGuid { get; set; }
        public Guid UsageGuid { get; set; }
        public Guid OriginGuid { get; set; }
        public Guid MediaTypeGuid { get; set; }
        public int OriginType { get; set; }
        public bool Encrypted { get; set; }
    }
}
