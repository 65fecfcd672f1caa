using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IFormatFieldValue" />
    /// </summary>
    public interface IFormatFieldValue : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets or sets the FieldName
        /// </summary>
        string FieldName { get; set; }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        string Value { get; set; }
    }
}
