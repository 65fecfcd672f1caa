namespace Lantedor.Sdk.Rest.Client.Queries
{
    using System.Text;
    using Helpers;
    using Client.Interfaces;

    /// <summary>
    /// Query for Access Control Units
    /// </summary>
    public class AccessControlUnitQuery : EntityQuery, IAccessControlUnitQuery
    {
        /// <summary>
        /// Address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public AccessControlUnitQuery()
            : base("v2/Entities/Units")
        {
        }

        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public override void BuildQuery(ref StringBuilder query)
        {
            // PrepareQuery runs before the base builds the path, so subclass preparation can
            // affect the base fields.
            PrepareQuery();
            base.BuildQuery(ref query);
            // Address is added after the base filters.
            QueryHelper.BuildElem(ref query, "Address", Address);
        }
    }
}
