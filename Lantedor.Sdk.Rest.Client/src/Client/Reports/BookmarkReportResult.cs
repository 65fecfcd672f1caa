/*
 * Reuses the camera event parsing as is, so bookmark rows fill the same CameraEventResult fields.
 */
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public class BookmarkReportResult : CameraEventReportResult
    {
        public BookmarkReportResult() { }
        public BookmarkReportResult(JObject obj) : base(obj) { }
    }
}
