namespace Lantedor.Sdk.Rest.Client.Queries
{
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// A query for Access Point Rules.
    /// </summary>
    public class AccessPointRuleQuery : EntityQuery, IAccessPointRuleQuery
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AccessPointRuleQuery() : base("v2/Entities/AccessRules") { }

        /// <summary>
        /// The static rule types defined in the architecture.
        /// </summary>
        public List<string> AccessPointRuleType { get; protected set; } = new List<string>();
        /// <summary>
        /// The schedules referenced by these definitions in Lantedor Security Center.
        /// </summary>
        public List<Guid> Schedules { get; protected set; } = new List<Guid>();

        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public override void BuildQuery(ref StringBuilder query)
        {
            // Overrides of PrepareQuery run here before any parameter is written.
            PrepareQuery();
            base.BuildQuery(ref query);
            // Both lists are created empty and only get protected setters, so callers fill them in
            // place and they are never null here.
            QueryHelper.BuildElemList(ref query, "AccessPointRuleType", AccessPointRuleType);
            QueryHelper.BuildElemList(ref query, "Schedules", Schedules);
        }
    }
}
