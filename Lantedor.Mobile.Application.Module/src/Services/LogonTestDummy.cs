/*
 * Looks up demo system settings from cloud config under a fixed key, at construction and again on
 * request until they are found. Once found, it hides diagnostics whose message contains the demo
 * directory and stops sign-ins to that directory from being saved to history.
 * EnableDemoSpecificConfiguration also adds or removes a filter that blocks all diagnostics. The
 * filters and the block handle live in static fields, so all instances share them.
 */
using System;
using System.Linq;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services.Role;

namespace Lantedor.Mobile.Application.Services
{
    /// <summary>
    /// Service to connect to a demo system
    /// </summary>
    internal sealed class DemoSystemService : IDemoSystemService
    {
        #region Fields

        /// <summary>
        /// Holds the registration of the block-all filter. It is non-null only while demo
        /// configuration is enabled, and disposing it removes the filter.
        /// </summary>
        internal static IDisposable? BlockAllDiagnosticsHandler;
        /// <summary>
        /// Matches every diagnostic, so while it is registered nothing is traced.
        /// </summary>
        internal static Predicate<DiagnosticData> BlockAllDiagnosticsFilter = _ => true;
        internal static Predicate<DiagnosticData>? ExcludeDemoDirectoryFilter;
        internal static Func<SignInInfo, bool>? AllowSavingToHistoryFilter;

        private const string CONNECT_TO_DEMO_SYSTEM_CONFIG_KEY = "ConnectToDemoSystemConfig";
        private readonly IDiagnosticHost _diagnosticHost;
        private readonly ISignInHistoryService _signInHistoryService;
        private readonly ICloudConfigService _cloudConfigService;
        private readonly IRoleInformationService _roleInformationService;
        private DemoSystemConfigData? _demoSystemConfigData;

        #endregion

        #region Constructors

        public DemoSystemService(IDiagnosticHost diagnosticHost, ICloudConfigService cloudConfigService, ISignInHistoryService signInHistoryService, IRoleInformationService roleInformationService)
        {
            _diagnosticHost = diagnosticHost;
            _cloudConfigService = cloudConfigService;
            _signInHistoryService = signInHistoryService;
            _roleInformationService = roleInformationService;
            GetDemoSystem();
        }
        #endregion
        
        #region Public methods

        /// <summary>
        /// Retries the lookup while no settings are cached. Because a successful lookup makes the
        /// field non-null, the filters in GetDemoSystem are registered at most once per instance.
        /// </summary>
        public bool TryGetDemoSystemConfigData(out DemoSystemConfigData? demoSystemConfigData)
        {
            //Connection to demo system has been enable later
            if (_demoSystemConfigData == null)
            {
                GetDemoSystem();
            }            
            demoSystemConfigData = _demoSystemConfigData;
            return demoSystemConfigData != null;
        }

        /// <summary>
        /// An empty or null directory falls back to the current role's directory. Example: with a
        /// demo directory "demo", IsDemoSystem(null) is true when the role directory is "demo".
        /// Without cached settings the result is always false.
        /// </summary>
        public bool IsDemoSystem(string? directory) => _demoSystemConfigData != null
                                                       && (string.IsNullOrEmpty(directory)
                                                           ? _roleInformationService.Directory
                                                           : directory) == _demoSystemConfigData.Directory;

        /// <summary>
        /// Hide any demo system info in diagnostic and/or block any diagnostic
        /// </summary>
        /// <param name="enable">True to enable demo specific configuration and mute any demo data, False otherwise</param>
        public void EnableDemoSpecificConfiguration(bool enable)
        {
            if (enable)
            {
                // The ??= means repeated enables add only one block-all filter, even across
                // instances.
                BlockAllDiagnosticsHandler ??= _diagnosticHost.DiagnosticTracer.AddDisallowedDiagnosticsFilter(BlockAllDiagnosticsFilter);
            }
            else
            {
                // The handle is cleared after disposal, so a later enable registers the filter
                // again.
                BlockAllDiagnosticsHandler?.Dispose();
                BlockAllDiagnosticsHandler = null;
            }
        }

        #endregion

        #region Private methods

        private void GetDemoSystem()
        {
            if (_cloudConfigService.TryGetConfig(CONNECT_TO_DEMO_SYSTEM_CONFIG_KEY, out DemoSystemConfigData? demoSystemConfigData))
            {
                _demoSystemConfigData = demoSystemConfigData;
                // Hides any diagnostic whose message contains the demo directory name, so demo
                // logins do not appear in diagnostics.
                ExcludeDemoDirectoryFilter = diagnosticReceived => diagnosticReceived?.Message?.Contains(_demoSystemConfigData.Directory) == true;
                _diagnosticHost.DiagnosticTracer.AddDisallowedDiagnosticsFilter(ExcludeDemoDirectoryFilter);
                // Sign-ins to any directory other than the demo one may still be saved to history.
                AllowSavingToHistoryFilter = signInInfo => signInInfo.Directory != _demoSystemConfigData.Directory;
                _signInHistoryService.SetAllowSavingFilter(AllowSavingToHistoryFilter);
            }
        }


        #endregion
    }

    /// <summary>
    /// Immutable demo connection settings read from cloud config, with values fixed by the
    /// constructor.
    /// </summary>
    public sealed class DemoSystemConfigData
    {
        public string Directory { get; }

        public string Username { get; }

        public string Password { get; }

        public DemoSystemConfigData(string directory, string username, string password)
        {
            Directory = directory;
            Username = username;
            Password = password;
        }
    }
}
