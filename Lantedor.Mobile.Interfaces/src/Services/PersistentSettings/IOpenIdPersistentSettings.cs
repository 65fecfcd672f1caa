/*
 * Persistent, change-notifying OpenID settings holding a custom URL scheme and its Enforced flag.
 */
using Lantedor.Mobile.Core.Services;
using System.ComponentModel;

namespace Lantedor.Mobile.Interfaces.Services.PersistentSettings;
public interface IOpenIdPersistentSettings : IPersistentSettings, INotifyPropertyChanged
{
    bool CustomUrlSchemeEnforced { get; set; }

    string CustomUrlScheme { get; set; }
}
