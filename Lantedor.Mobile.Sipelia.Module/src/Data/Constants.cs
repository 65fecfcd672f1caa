namespace Lantedor.Mobile.Sipelia.Data
{
    public static class Constants
    {
        /// <summary>
        /// Default equals the minimum, so rows start at the smallest allowed size.
        /// </summary>
        public const int DefaultAddressBookRowSize = 58; 
        public const int AddressBookMinimumRowSize = 58; 
        
        /// <summary>
        /// These are brace-wrapped GUID strings; mixed casing is harmless because Guid.Parse
        /// ignores case.
        /// </summary>
        public const string SipeliaApiSubtypeId = "{95c242dd-ac80-4117-8860-d133d73a4ae2}";

        public const string PluginRoleTypeId = "{276ED751-BB08-4755-9A59-82B6D855D9CE}";
        public const string IntercomContextId = "{e6331e7e-f542-4d7d-bdc3-80efe14860ca}";
        public const string IntercomMapObjectProviderId = "{CB5D3C22-6107-45E0-872E-C69513C8256A}";

        /// <summary>
        /// Max number of concurent call we can support
        /// Only 1 for now, but we might add the ability to support more in the future.
        /// </summary>
        public const int MaximumConcurentCallSupport = 1;

        public const string SIGNALING_EVENT_TYPE = "CallSignaling";
    }
}
