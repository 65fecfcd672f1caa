/*
 * One search condition held entirely as strings: field name, comparison, value, value type and a
 * variable value field name.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICorrelationSearchParameter : IFieldObject, INotifyPropertyChanged
    {
        string FieldName { get; set; }
        string Value { get; set; }
        string VariableValueFieldName { get; set; }
        string Comparison { get; set; }
        string ValueType { get; set; }
    }
}
