/*
 * Card-and-PIN setting object with change notification: a coverage Guid, an integer timeout, and
 * side and reader mode held as strings.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System.ComponentModel;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface ICardAndPinSetting : IFieldObject, INotifyPropertyChanged
    {
        System.Guid CardAndPinCoverage { get; set; }

        int CardAndPinTimeout { get; set; }

        string Side { get; set; }

        string ReaderMode { get; set; }
    }
}
