/*
 * Certificate description as a field object: friendly name, issuer and subject, thumbprint, raw
 * data as a string, and a validity window from ValidFrom to ValidTo.
 */
using System;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICertificate: IFieldObject, INotifyPropertyChanged
    {
        string FriendlyName { get; set; }
        string IssuedBy { get; set; }
        string IssuedTo { get; set; }
        string RawData { get; set; }
        string Thumbprint { get; set; }
        DateTime ValidFrom { get; set; }
        DateTime ValidTo { get; set; }
    }
}
