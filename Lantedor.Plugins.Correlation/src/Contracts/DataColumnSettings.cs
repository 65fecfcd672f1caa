/*
 * Holds a column's name and type for data contract serialization, where the type travels as its
 * assembly-qualified name string instead of as a Type.
 */
using System;
using System.Runtime.Serialization;

namespace Lantedor.Plugins.Correlation.Contracts
{
    [DataContract]
    public class DataColumnSettings
    {
        /// <summary>
        /// Properties have private setters, so data contract deserialization can fill them
        /// from data.
        /// </summary>
        [DataMember]
        public string ColumnName { get; private set; }

        /// <summary>
        /// Not serialized directly; it is written and read through ColumnTypeName.
        /// </summary>
        public Type ColumnType { get; private set; }

        [DataMember(Name = "ColumnType")]
        private string ColumnTypeName
        {
            get { return ColumnType?.AssemblyQualifiedName; }
            // A null name gives a null type; otherwise the name is resolved with Type.GetType.
            set { ColumnType = value == null ? null : Type.GetType(value); }
        }

        public DataColumnSettings(string name, Type ty)
        {
            ColumnName = name;
            ColumnType = ty;
        }
    }
}
