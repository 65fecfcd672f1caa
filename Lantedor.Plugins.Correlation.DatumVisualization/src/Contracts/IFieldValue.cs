using System.ComponentModel;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Contracts
{
    public interface IFieldValue : INotifyPropertyChanged
    {
        /// <summary>
        /// The field produced from the template that this value displays.
        /// </summary>
        DatumFieldValue DatumFieldValue { get; }

        /// <summary>
        /// The type of value contained by this container
        /// </summary>
        /// <value>
        /// The <see cref="FieldType" />.
        /// </value>
        FieldType FieldType { get; }

        /// <summary>
        /// The header presented with the field information
        /// </summary>
        /// <value>
        /// The header.
        /// </value>
        string Header { get; }

        /// <summary>
        /// Will be true if this value is busy retrieving the value asynchronously
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is loading; otherwise, <c>false</c>.
        /// </value>
        bool IsLoading { get; }

        /// <summary>
        /// The value of the field, the actually wrapped object
        /// </summary>
        /// <value>
        /// The object to be displayed
        /// </value>
        object Value { get; }

        /// <summary>
        /// Event that is triggered when the load operation has completed.
        /// </summary>
        event System.EventHandler Loaded;
    }
}
