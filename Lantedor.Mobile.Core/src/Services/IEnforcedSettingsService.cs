namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Applies the settings the device's management profile (MDM) enforces on the application.
    /// </summary>
    public interface IEnforcedSettingsService
    {
        /// <summary>
        /// Gives each persistent setting marked with <see cref="Attributes.EnforcedSettingAttribute"/>
        /// the value <paramref name="enforcedSettings"/> holds under its name and marks it enforced;
        /// the settings it doesn't name are no longer enforced.
        /// </summary>
        void Enforce(Dictionary<string, object> enforcedSettings);
    }
}
