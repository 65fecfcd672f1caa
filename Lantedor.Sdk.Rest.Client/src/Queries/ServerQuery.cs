/*
 * Runs the entity search against v2/Entities/Servers. The override only delegates, and
 * EntityQuery.BuildQuery still normalizes Fields.
 */
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
namespace Lantedor.Sdk.Rest.Client.Queries
{
    public class ServerQuery : EntityQuery
    {
        public ServerQuery() : base("v2/Entities/Servers") { }

        public override void BuildQuery(ref StringBuilder query)
        {
            base.BuildQuery(ref query);
        }
    }
}
