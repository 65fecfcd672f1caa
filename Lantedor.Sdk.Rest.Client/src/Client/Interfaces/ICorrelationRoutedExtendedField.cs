/*
 * Names an extended field by source role Guid, data type Guid and original id string, with a
 * settable list of accepted key strings.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationRoutedExtendedField : IFieldObject, INotifyPropertyChanged
    {
        System.Guid SourceRole { get; set; }
        System.Guid DataType { get; set; }
        string OriginalId { get; set; }
        System.Collections.Generic.IList<string> AcceptedKeys { get; set; }
    }
}
