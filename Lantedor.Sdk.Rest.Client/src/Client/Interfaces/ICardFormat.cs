/*
 * Describes a card format as a field object with change notification: id, name, version, type and
 * description, a format length and code format string, and settable lists of field definitions and
 * parity checks.
 */
using System;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Generic;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardFormat : IFieldObject, INotifyPropertyChanged
    {
        bool IsDefault { get; set; }
        Guid Id { get; set; }
        string Name { get; set; }
        int FormatLength { get; set; }
        string FormatType { get; set; }
        string CodeFormatString { get; set; }
        string Description { get; set; }
        string Version { get; set; }
        IList<IFormatFieldDefinition> FormatFieldDefinitions { get; set; }
        IList<IParityCheck> ParityChecks { get; set; }
    }
}
