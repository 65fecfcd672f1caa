/*
 * Parses a macro report response into one MacroInstance per row, using the same column-name lookup
 * as the other report results: Load runs the shared envelope parsing, then ParseSpecificResponse
 * here reads columns and rows through the base helpers.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class MacroReportResult : ReportResult, IMacroReportResult
    {
        public class MacroInstance : ReportInstanceResult, IMacroInstance
        {
            public Guid Instance { get; set; }
            public Guid Guid { get; set; }
            public Guid Instigator { get; set; }
            public DateTime StartTime { get; set; }
            public string AppDomainName { get; set; }
            public string PermissionSet { get; set; }
            public UInt16 TelnetPort { get; set; }
        }

        /// <summary>
        /// Replaced by a new list on each ParseSpecificResponse call; GetResults returns a separate
        /// list holding the same instances.
        /// </summary>
        public List<IMacroInstance> MacroInstances { get; protected set; }

        public MacroReportResult() { }
        public MacroReportResult(JObject obj) : base(obj) { }

        public override IList<IReportInstanceResult> GetResults()
        {
            return MacroInstances.Cast<IReportInstanceResult>().ToList();
        }

        protected override void ParseSpecificResponse(JObject body)
        {
            var columns = GetColumn(body);
            var rows = GetRows(body);

            this.MacroInstances = new List<IMacroInstance>();

            foreach (var row in rows)
            {
                // Each value is read by column name, so the server's column order does not matter;
                // for example, Columns [TelnetPort, Guid] put Guid at index 1, and a missing
                // TelnetPort column leaves 0.
                var instance = new MacroInstance
                {
                    Instance = GetSafeValue<Guid>("Instance", row, columns),
                    Guid = GetSafeValue<Guid>("Guid", row, columns),
                    Instigator = GetSafeValue<Guid>("Instigator", row, columns),
                    StartTime = GetSafeValue<DateTime>("StartTime", row, columns),
                    AppDomainName = GetSafeValue<string>("AppDomainName", row, columns),
                    PermissionSet = GetSafeValue<string>("PermissionSet", row, columns),
                    TelnetPort = GetSafeValue<UInt16>("TelnetPort", row, columns),
                };

                this.MacroInstances.Add(instance);
            }
        }
    }
}
