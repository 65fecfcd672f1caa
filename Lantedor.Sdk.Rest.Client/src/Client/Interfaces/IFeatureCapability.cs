using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// IFeatureCapability.
    /// </summary>
    public interface IFeatureCapability : INotifyPropertyChanged, IFieldObject, IDisposable
    {
        /// <summary>
        /// Get or Set Id.
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Get or Set Supported.
        /// </summary>
        bool Supported { get; set; }
    }
}
