using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Defines the <see cref="IFormatFieldDefinition" />
    /// </summary>
    public interface IFormatFieldDefinition : IFieldObject, INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Gets or sets the Order
        /// </summary>
        int Order { get; set; }

        /// <summary>
        /// Gets or sets the Fixed
        /// </summary>
        bool Fixed { get; set; }

        /// <summary>
        /// Gets or sets the Name
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Gets or sets the Representation
        /// </summary>
        string Representation { get; set; }

        /// <summary>
        /// Gets or sets the Value
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Lower and upper bounds used only when AcceptsRange is true.
        /// </summary>
        string MinRange { get; set; }

        string MaxRange { get; set; }

        bool AcceptsRange { get; set; }

        /// <summary>
        /// Type-specific settings of the field definition.
        /// </summary>
        IFieldObject Specific { get; set; }
    }
}
