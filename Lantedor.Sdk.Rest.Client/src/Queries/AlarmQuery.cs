namespace Lantedor.Sdk.Rest.Client.Queries
{
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Helpers;
    using System.Text;

    /// <summary>
    /// Query for Alarms
    /// </summary>
    public class AlarmQuery : EntityQuery, IAlarmQuery
    {
        /// <summary>
        /// Priority Order.
        /// </summary>
        public string PriorityOrder { get; set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public AlarmQuery() : base("v2/Entities/Alarms") { }
        
        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public override void BuildQuery(ref StringBuilder query)
        {
            // PrepareQuery is called first so overrides take effect before the base builds.
            PrepareQuery();
            base.BuildQuery(ref query);
            // PriorityOrder is appended after the inherited entity filters.
            QueryHelper.BuildElem(ref query, "PriorityOrder", PriorityOrder);
        }
    }
}
