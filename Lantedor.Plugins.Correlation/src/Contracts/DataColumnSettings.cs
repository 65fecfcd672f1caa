using System;
using System.Runtime.Serialization;

namespace Lantedor.Plugins.Correlation.Contracts
{
    [DataContract]
    public class DataColumnSettings
    {
        /// <summary>
        /// Get-only properties have no setter, so data contract deserialization cannot fill them
        /// from data.
        /// </summary>
        [DataMember]
        public string ColumnName { get; }

        [DataMember]
        public Type ColumnType { get; }

        public DataColumnSettings(string name, Type ty)
        {
            ColumnName = name;
            ColumnType = ty;
        }
    }
}
