namespace Lantedor.Mobile.Core.Attributes
{
    /// <summary>
    /// Marks a persistent setting that the device management (MDM) configuration can enforce, with
    /// the name the setting has in that configuration (see <see cref="ClientConfigFileSettings"/>).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class EnforcedSettingAttribute : Attribute
    {
        public EnforcedSettingAttribute(string settingName)
        {
            SettingName = settingName;
        }

        /// <summary>
        /// Name of the setting in the managed configuration.
        /// </summary>
        public string SettingName { get; }
    }

    /// <summary>
    /// Names of the settings of the managed (MDM) client configuration.
    /// </summary>
    public static class ClientConfigFileSettings
    {
        public const string AutoSignIn = nameof(AutoSignIn);
        public const string AutomaticLock = nameof(AutomaticLock);
        public const string EnforceCertificateValidity = nameof(EnforceCertificateValidity);
        public const string Language = nameof(Language);
        public const string LantedorImprovementProgram = nameof(LantedorImprovementProgram);
        public const string NeverShowWhatsNew = nameof(NeverShowWhatsNew);
        public const string ShareLocation = nameof(ShareLocation);
        public const string UseBiometrics = nameof(UseBiometrics);
    }
}
