/*
 * Pairs a data type Guid with a name for data-contract serialization. Values are set only through
 * Build or the internal constructor, while the private setters still let the serializer fill them
 * in.
 */
namespace Lantedor.Plugins.Correlation.Models;

using System;
using System.Runtime.Serialization;

[DataContract]
public sealed class DataType : IExtensibleDataObject
{
    #region Properties

    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public Guid DataTypeGuid { get; private set; }

    [DataMember]
    public string DataTypeName { get; private set; }

    #endregion
    #region ctor

    internal DataType(Guid id, string name)
    {
        this.DataTypeGuid = id;
        this.DataTypeName = name;
    }

    #endregion
    #region Public Methods and Operators

    public static DataType Build(Guid id, string name)
    {
        return new(id, name);
    }

    #endregion
}
