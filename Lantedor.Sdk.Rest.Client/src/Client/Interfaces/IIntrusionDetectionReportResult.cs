/*
 * Holds the activity reports that intrusion input and intrusion unit report queries return.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IIntrusionDetectionReportResult : IReportResult
    {
        List<Interfaces.IActivityReport> ActivityReports { get; }
    }
}
