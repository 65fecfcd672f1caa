using System;
using System.ComponentModel;

using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// This interface represents the specific features of a door extension.
    /// </summary>
    public interface IAccessControlExtension : IFieldObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets or sets the type of the extension.
        /// </summary>
        Guid ExtensionType { get; set; }
    }
}
