using System.Collections.Generic;
using System.Text;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Queries;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Contract of <see cref="QueryFilter"/>.
    /// </summary>
    public interface IQueryFilter : IEntityQuery
    {
    }
}
