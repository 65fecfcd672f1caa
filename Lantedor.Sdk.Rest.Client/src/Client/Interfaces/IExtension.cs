using Lantedor.Sdk.Rest.Client.Helpers;

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Extension settings attached to an entity, identified by its extension type.
    /// </summary>
    public interface IExtension : INotifyPropertyChanged, IFieldObject, IDisposable
    {
        /// <summary>
        /// Gets or sets the id
        /// </summary>
        System.Guid Id { get; set; }

        /// <summary>
        /// Gets or sets an <see cref="System.Guid"/> of the extension type.
        /// </summary>
        System.Guid ExtensionType { get; set; }

        /// <summary>
        /// Gets or sets a value whether this extension refuses or allows the basic authentication over the HTTP or HTTPS protocol.
        /// </summary>
        bool RefuseBasicAuthentication { get; set; }


        /// <summary>
        /// Gets an observable collection of advanced settings
        /// </summary>
        Task<ObservableCollection<IAdvanceSetting>> GetAdvancedSettingsAsync();
    }
}
