namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Information about phone device used for registration
    /// </summary>
    public class MobileRegistrationInfo
    {
        /// <summary>
        /// Phone unique id.
        /// </summary>
        public string UniqueDeviceId { get; set; }

        /// <summary>
        /// Name of the device.
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Device operation system (android, ios).
        /// </summary>
        public string OS { get; set; }

        /// <summary>
        /// Application version.
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// The language the phone is configure with.
        /// </summary>
        public string Language { get; set; }

        /// <summary>
        /// The device model.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// The device manufacturer.
        /// </summary>
        public string Manufacturer { get; set; }

        /// <summary>
        /// Constructor of MobileRegistrationInfo.
        /// </summary>
        public MobileRegistrationInfo(string uniqueDeviceId, string deviceName, string os, string appVersion, string model, string manufacturer, string language = "en")
        {
            UniqueDeviceId = uniqueDeviceId;
            DeviceName = deviceName;
            OS = os;
            AppVersion = appVersion;
            Model = model;
            Manufacturer = manufacturer;
            // Defaults to "en" when no language is given.
            Language = language;
        }
    }
}
