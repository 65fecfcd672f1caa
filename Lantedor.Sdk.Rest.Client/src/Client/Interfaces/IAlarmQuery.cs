using System.Net.Http;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Represents a query that can be used for the GetEntities method.
    /// This alarm query allows users to use the OrderBy = Priority Field.
    /// </summary>
    public interface IAlarmQuery : IEntityQuery
    {
        /// <summary>
        /// Gets or Sets the order by the priority field in ascending or descending order.
        /// </summary>
        string PriorityOrder { get; set; }
    }
}
