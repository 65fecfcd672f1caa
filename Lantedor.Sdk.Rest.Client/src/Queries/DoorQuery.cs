namespace Lantedor.Sdk.Rest.Client.Queries
{
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using System.Text;

    /// <summary>
    /// Query for Doors
    /// </summary>
    public class DoorQuery : EntityQuery
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DoorQuery() : base("v2/Entities/Doors") { }

        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public override void BuildQuery(ref StringBuilder query)
        {
            // Unlike the other queries, PrepareQuery is not called here, so overrides of it do not
            // run for doors.
            base.BuildQuery(ref query);
        }
    }
}
