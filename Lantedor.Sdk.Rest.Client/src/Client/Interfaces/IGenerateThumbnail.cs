using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// IGenerateThumbnail.
    /// </summary>
    public interface IGenerateThumbnail : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets or sets the Camera.
        /// </summary>
        Guid Camera { get; set; }

        /// <summary>
        /// Gets or sets the Timestamp.
        /// </summary>
        DateTime Timestamp { get; set; }

        /// <summary>
        /// Gets or sets the Width.
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// Gets or sets the Timeout.
        /// </summary>
        int Timeout { get; set; }

        /// <summary>
        /// Gets or sets the Context.
        /// </summary>
        Guid Context { get; set; }

        /// <summary>
        /// Gets or sets the IsHighPrecision.
        /// </summary>
        bool IsHighPrecision { get; set; }
    }
}
