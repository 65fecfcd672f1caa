/*
 * Connection details held as configuration and scheme strings plus a one-byte version, so Version
 * ranges from 0 to 255.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IConnectionInfo : IFieldObject, INotifyPropertyChanged
    {
        string ConfigurationInfo { get; set; }
        string ConnectionScheme { get; set; }

        byte Version { get; set; }
    }
}
