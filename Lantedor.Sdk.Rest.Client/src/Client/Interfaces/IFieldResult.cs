using System;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IFieldResult" />
    /// </summary>
    public interface IFieldResult : IReportInstanceResult
    {
        /// <summary>
        /// Gets or sets the OriginalId.
        /// </summary>
        string OriginalId { get; set; }

        /// <summary>
        /// Gets or sets the SourceRole.
        /// </summary>
        Guid SourceRole { get; set; }

        /// <summary>
        /// Gets or sets the DataType.
        /// </summary>
        Guid DataType { get; set; }

        /// <summary>
        /// Gets or sets the Key.
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// Gets or sets the Content.
        /// </summary>
        string Content { get; set; }
    }
}
