using System.Collections.Generic;
using Newtonsoft.Json;

namespace Lantedor.Plugins.Correlation.Contracts
{
    /// <summary>
    /// Describes models that can be converted to and from data table rows.
    /// </summary>
    public interface IDatatableBasedModel
    {
        /// <summary>
        /// Get the data as an object array, provided Json Serializer Setting to use for nested objects.
        /// </summary>
        object[] GetDataRow(JsonSerializerSettings jsonSettings);

        /// <summary>
        /// Populate this datarow from a data table row.
        /// </summary>
        void Populate(IDatatableModelLoader loader, JsonSerializerSettings jsonSettings);

        /// <summary>
        /// The column types for the data rows.
        /// </summary>
        IList<DataColumnSettings> ColumnTypes { get; }
    }
}
