/*
 * Picture object with change notification, holding a Guid and the picture data as a string.
 */
using System;
using Lantedor.Sdk.Rest.Client.Helpers;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardholderPicture : IFieldObject, INotifyPropertyChanged
    {
        Guid GuidValue { get; set; }
        string Data { get; set; }
    }
}
