/*
 * Declares the settings shared by intrusion reports: an optional event ID range and a list of
 * event type names.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IIntrusionDetectionReport : IBaseReport
    {
        int? EventIdEnd { get; set; }

        int? EventIdStart { get; set; }

        List<string> EventTypes { get; }
    }
}
