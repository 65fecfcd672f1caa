/*
 * Wires the ALPR image manager into the workspace and decides at startup whether the module may
 * run. It registers API services, converters, widget builders, a menu page descriptor and
 * navigation pages with the container. The validity check looks up the plugin role and stores its
 * id in a field. That id, paired with a per-instance client id, forms the connection details given
 * to the query service factory. The factory delegate reads the field only when it is resolved, so
 * the factory gets whatever plugin id the check has stored by then.
 */
using System.Reflection;
using Lantedor.Mobile.AlprImageManager.Helpers;
using Lantedor.Mobile.AlprImageManager.Services.API;
using Lantedor.Mobile.AlprImageManager.Services.API.Implementation;
using Lantedor.Mobile.AlprImageManager.Services.API.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Exceptions;
using Lantedor.Mobile.AlprImageManager.Services.Exceptions.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.History;
using Lantedor.Mobile.AlprImageManager.Services.History.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Parking;
using Lantedor.Mobile.AlprImageManager.Services.Parking.Interfaces;
using Lantedor.Mobile.AlprImageManager.Services.Read;
using Lantedor.Mobile.AlprImageManager.Services.Read.Interfaces;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.AlprImageManager.Components.Popups.SearchableDropdownPopup;
using Lantedor.Mobile.AlprImageManager.Components.Widgets.PermitSelection;
using Lantedor.Mobile.AlprImageManager.Components.Widgets.PlateReadResult;
using Lantedor.Mobile.AlprImageManager.Data;
using Lantedor.Mobile.AlprImageManager.Pages;
using Lantedor.Mobile.AlprImageManager.Pages.Views;
using Lantedor.Mobile.AlprImageManager.Data.Converters;
using Lantedor.Mobile.AlprImageManager.Data.Converters.Interfaces;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.AlprImageManager.Providers;
using Lantedor.Mobile.AlprImageManager.Providers.Interfaces;
using Lantedor.Mobile.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Queries;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.Modules;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager
{
    [FeatureAvailability("{ef453ab1-03b7-47dc-8a1e-728a41539e74}")]
    public sealed class Module : WorkspaceModuleBase
    {
        /// <summary>
        /// Role type id used to query plugin roles; PluginRoleSubTypeId then picks the
        /// AlprImageManager plugin out of the returned roles.
        /// </summary>
        private const string PluginRoleTypeId = "{276ED751-BB08-4755-9A59-82B6D855D9CE}";
        private const string PluginRoleSubTypeId = "{5DFC3609-1C8E-4EC6-AD58-4B02C0D9AB06}";

        private readonly ILogger _logger;
        /// <summary>
        /// Generated once per module instance and shared by the factory's connection details and
        /// the RestQueryService in the validity check, so both present the same client id.
        /// </summary>
        private readonly Guid _uniqueClientId = Guid.NewGuid();
        /// <summary>
        /// Written only by VerifyModuleValidityAsync once a matching role is found, and read each
        /// time RegisterParkingManagementIdentifiers runs.
        /// </summary>
        private Guid _alprApiPluginId;

        public Module(WorkspaceModuleParameters parameters, ILoggerFactory loggerFactory) : base(parameters)
        {
            _logger = loggerFactory.CreateLogger("ModuleAlpr");
        }

        /// <summary>
        /// Builds the details from the current field values at call time; it is called from inside
        /// the factory delegate, not at registration.
        /// </summary>
        private ScConnectionDetails RegisterParkingManagementIdentifiers()
        {
            return new ScConnectionDetails(_alprApiPluginId, _uniqueClientId);
        }

        protected override void OnInitialized(IContainerProvider containerProvider)
        {

        }

        protected override void OnRegisterTypes()
        {
            Register<IApiResponseService>(containerRegistry => containerRegistry.Register(typeof(IApiResponseService), typeof(ApiResponseService)));

            Register<IApiExceptionHandler>(containerRegistry => containerRegistry.Register<IApiExceptionHandler, ApiExceptionHandler>());
            
            // Registered as its own concrete type so that the Func resolved in the delegate below
            // can construct it from supplied connection details.
            Register<ScQueryServiceFactory>(containerRegistry => containerRegistry.Register<ScQueryServiceFactory, ScQueryServiceFactory>());

            // The delegate runs when the interface is resolved: it gets from the container a Func
            // that builds an ScQueryServiceFactory from ScConnectionDetails, and calls it with
            // details holding the plugin and client ids.
            Register<IScQueryServiceFactory>(containerRegistry =>
                                  containerRegistry.RegisterDelegate<IScQueryServiceFactory>(instanceResolver =>
                                  {
                                      var scConnectionDetailsFactory =
                                          instanceResolver.Resolve<Func<ScConnectionDetails, ScQueryServiceFactory>>();

                                      return scConnectionDetailsFactory(RegisterParkingManagementIdentifiers());
                                  }));

            Register<IParkingApiService>(containerRegistry => containerRegistry.Register<IParkingApiService, ParkingApiService>());
            
            Register<IHistoryApiService>(containerRegistry => containerRegistry.Register<IHistoryApiService, HistoryApiService>());
            
            Register<IReadApiService>(containerRegistry => containerRegistry.Register<IReadApiService, ReadApiService>());
            
            Register<IParkingService>(containerRegistry => containerRegistry.Register<IParkingService, ParkingService>());
            
            Register<IHistoryService>(containerRegistry => containerRegistry.Register<IHistoryService, HistoryService>());
            
            Register<IReadService>(containerRegistry => containerRegistry.Register<IReadService, ReadService>());
            
            // Each converter is registered under its IConverter interface here and under its
            // concrete type further down, so consumers can resolve it either way.
            Register<IConverter<Data.API.ParkingInfo, ParkingInfoModel>>(containerRegistry => containerRegistry.Register<IConverter<Data.API.ParkingInfo, ParkingInfoModel>, ParkingInfoDataToModelConverter>());

            Register<IConverter<Data.API.ReadInfo, ReadInfoModel>>(containerRegistry => containerRegistry.Register<IConverter<Data.API.ReadInfo, ReadInfoModel>, ReadInfoDataToModelConverter>());
            
            Register<ParkingInfoDataToModelConverter>(containerRegistry => containerRegistry.Register<ParkingInfoDataToModelConverter, ParkingInfoDataToModelConverter>());

            Register<ReadInfoDataToModelConverter>(containerRegistry => containerRegistry.Register<ReadInfoDataToModelConverter, ReadInfoDataToModelConverter>());

            Register<IDeviceIdProvider>(containerRegistry => containerRegistry.Register<IDeviceIdProvider, DeviceIdProvider>());
            
            RegisterComponent<PermitSelectionWidgetBuilder>();
            
            RegisterComponent<PlateReadResultWidgetBuilder>();

            // Adds the module's entry page to the main menu context.
            RegisterPageDescriptor(new AlprImageManagerPageDescriptor(PageContexts.MainMenu));

            // Pages are registered for navigation under the ids defined in Pages.Pages, so
            // navigating by those ids resolves these page types.
            Register<ReadHistoryPage>(containerRegistry =>
                containerRegistry.RegisterForNavigation<ReadHistoryPage>(Pages.Pages.ReadHistory.Id));

            Register<EditReadPage>(containerRegistry =>
                containerRegistry.RegisterForNavigation<EditReadPage>(Pages.Pages.EditReadPage.Id));
            
            Register<SearchableDropdownPopupPage>(containerRegistry =>
                containerRegistry.RegisterForNavigation<SearchableDropdownPopupPage>(Pages.Pages.SearchableDropDownPopup.Id));
        }

        /// <summary>
        /// Returns false, leaving the plugin id unset, when no matching role exists; otherwise it
        /// stores the role id and leaves the final answer to ModuleHelper, given a RestQueryService
        /// bound to that plugin and this client id.
        /// </summary>
        protected override async Task<bool> VerifyModuleValidityAsync()
        {
            _logger.LogInformation("AlprImageManagerValidity : Starting to verify the module validity");
            
            var pluginsId = new Guid(PluginRoleTypeId);

            var query = new RoleQuery();

            // Only these fields are requested; RoleSubType is needed for the match below and Id
            // becomes the stored plugin id.
            query.Fields.Add("Id");
            query.Fields.Add("RoleSubType");
            query.Fields.Add("RoleTypeId");
            query.RoleTypeIds.Add(pluginsId);

            var pluginsEntities = await WorkspaceSecurityCenterClient.GetEntitiesAsync<IRoleEntity>(query);
            // The null-conditional covers a null result; FirstOrDefault gives null both for an
            // empty list and when no role has the expected subtype, and every one of these cases
            // fails the check below.
            var alprImageManagerRole =
                pluginsEntities?.FirstOrDefault(role => role.RoleSubType == new Guid(PluginRoleSubTypeId));

            if (alprImageManagerRole == null)
            {
                _logger.LogError("AlprImageManagerValidity: Unable to find AlprImageManager Mobile plugin role");
                return false;
            }

            _alprApiPluginId = alprImageManagerRole.Id;
            _logger.LogInformation("AlprImageManagerValidity : AlprImageManager Mobile plugin role was found {pluginsId}", _alprApiPluginId);
   
            var serviceProvider = new RestQueryService(WorkspaceSecurityCenterClient, _alprApiPluginId, _uniqueClientId);
            return await ModuleHelper.IsUserConfigureToRequestParkingData(serviceProvider);
        }
    }
}
