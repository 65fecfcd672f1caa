/*
 * Extends the common report with the filters that the access-control reports share: area IDs, an
 * optional expansion switch, named events and numeric custom events. The cardholder and credential
 * reports call this BuildQuery before adding their own filters, so these parameters come after the
 * base report's and before theirs.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;

namespace Lantedor.Sdk.Rest.Client.Client.Reports
{
    public abstract class AccessControlReport : BaseReport, IAccessControlReport
    {
        /// <summary>
        /// The lists start empty rather than null, so the helpers always receive a list, while
        /// DisableExpansion stays null unless a caller sets it.
        /// </summary>
        public List<Guid> Areas { get; protected set; } = new List<Guid>();
        public bool? DisableExpansion { get; set; }
        public List<string> Events { get; protected set; } = new List<string>();
        public List<int> CustomEvents { get; protected set; } = new List<int>();

        public AccessControlReport(string url) : base(url)
        { }

        internal override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
            QueryHelper.BuildElemList(ref query, "Areas", Areas);
            QueryHelper.BuildNullableElem<bool>(ref query, "DisableExpansion", DisableExpansion);
            QueryHelper.BuildElemList(ref query, "Events", Events);
            QueryHelper.BuildElemList(ref query, "CustomEvents", CustomEvents);
        }
    }
}
