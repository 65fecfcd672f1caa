using System.ComponentModel;

namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// A group of settings kept across runs; it tells when one of them changes.
    /// </summary>
    public interface IPersistentSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Gets every setting by property name with its current value.
        /// </summary>
        Dictionary<string, object> GetAllSettings();

        /// <summary>
        /// Gets the settings as text, one "Name: value" line each, leaving out those hidden from
        /// diagnostic traces.
        /// </summary>
        string GetAllSettingsToString();
    }
}
