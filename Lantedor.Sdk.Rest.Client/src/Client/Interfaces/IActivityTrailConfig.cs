using System;
using System.ComponentModel;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Configuration of a single activity trail.
    /// </summary>
    public interface IActivityTrailConfig : IFieldObject
    {
        /// <summary>
        /// Gets or sets the activity identifier.
        /// </summary>
        Guid Id { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IActivityTrailConfig"/> is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if enabled; otherwise, <c>false</c>.
        /// </value>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the description identifier.
        /// </summary>
        int DescriptionId { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        string Description { get; set; }
    }
}
