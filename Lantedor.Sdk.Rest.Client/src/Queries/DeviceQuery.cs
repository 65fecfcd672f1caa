namespace Lantedor.Sdk.Rest.Client.Queries
{
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System.Text;

    /// <summary>
    /// The Device Query.
    /// </summary>
    public class DeviceQuery : EntityQuery, IDeviceQuery
    {
        /// <summary>
        /// The Device's Physical Name.
        /// </summary>
        public string PhysicalName { get; set; }

        /// <summary>
        /// The Device's Physical Name Order.
        /// </summary>
        public string PhysicalNameOrder { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public DeviceQuery()
            : base("v2/Entities/Devices")
        {
        }

        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public override void BuildQuery(ref StringBuilder query)
        {
            // PrepareQuery must run before the base call so prepared values are written.
            PrepareQuery();
            base.BuildQuery(ref query);
            // Name and its ordering are written as two separate parameters.
            QueryHelper.BuildElem(ref query, "PhysicalName", PhysicalName);
            QueryHelper.BuildElem(ref query, "PhysicalNameOrder", PhysicalNameOrder);
        }
    }
}
