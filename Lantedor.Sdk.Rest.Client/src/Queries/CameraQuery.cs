namespace Lantedor.Sdk.Rest.Client.Queries
{
    using Lantedor.Sdk.Rest.Client.Client.Interfaces;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System.Text;

    /// <summary>
    /// Query for <see cref="ICameraEntity"/>.
    /// </summary>
    public class CameraQuery : EntityQuery, ICameraQuery
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public CameraQuery()
            : base("v2/Entities/Cameras")
        {
        }

        /// <summary>
        /// Builds the query string from this object.
        /// </summary>
        public override void BuildQuery(ref StringBuilder query)
        {
            // No camera-specific filters exist; only the inherited entity filters are written.
            PrepareQuery();
            base.BuildQuery(ref query);
        }
    }
}
