/*
 * Tests drive the advanced settings page, the dev mode advanced settings tab and the diagnostics
 * pages against real settings storage kept in a temporary folder that each test gets for itself.
 * Device answers the toast, clipboard, preferences and build-symbol services over that same
 * storage. Client records the certificate rule that the page pushes. DiagnosticsUser plays the
 * user on the filter page and sends the result back through the navigation parameters. WaitUntil
 * polls for the effects of commands that finish asynchronously.
 */
using System.Reflection;
using System.Xml.Linq;
using Lantedor.Mobile.Application.Pages.Diagnostics;
using Lantedor.Mobile.Application.Pages.Settings.DevMode;
using Lantedor.Mobile.Application.Pages.Settings.DevMode.Services;
using Lantedor.Mobile.Application.Pages.Settings.DevMode.ViewModels;
using Lantedor.Mobile.Application.Pages.Settings.ViewModels;
using Lantedor.Mobile.Application.Pages.ViewModels;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Diagnostics;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.Environments.PreProcessorSymbols;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Core.Services.ValueProviderOverriders;
using Lantedor.Mobile.General.PersistentSettings;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.SecurityCenterMobile.Common.Services.Environments;
using Lantedor.Workspace;
using Lantedor.Workspace.Data;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;
using NavigationType = Lantedor.Mobile.Core.Services.NavigationType;

namespace Lantedor.Tests.Application;

/// <summary>
/// Advanced settings and diagnostics pages over the app's settings stores, kept in a fresh folder.
/// </summary>
public sealed class SettingsAndDiagnosticsTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test gets its own GUID-named folder and
    /// never reads settings that another test wrote.
    /// </summary>
    private readonly string _directory = Path.Combine(Path.GetTempPath(), "lantedor-app-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Removes the folder recursively, together with everything the storage services wrote into it.
    /// </summary>
    public void Dispose() => Directory.Delete(_directory, true);

    /// <summary>The client: records the certificate rule pushed to it.</summary>
    public class Client : DispatchProxy
    {
        /// <summary>
        /// Stays null until the setter is called, so the assertion can tell a rule that was never
        /// pushed from a pushed false.
        /// </summary>
        public bool? AcceptOnlyDnsNameServer;

        /// <summary>
        /// Every call to a member of the proxied interface lands here; only the setter of
        /// AcceptOnlyDnsNameServer is recorded.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name == "set_AcceptOnlyDnsNameServer")
            {
                AcceptOnlyDnsNameServer = (bool)args[0];
            }

            // Value-type results get their default, so a bool getter returns false instead of a
            // null that would fail to unbox; void and reference-type results get null.
            return targetMethod.ReturnType.IsValueType && targetMethod.ReturnType != typeof(void) ? Activator.CreateInstance(targetMethod.ReturnType) : null;
        }
    }

    /// <summary>
    /// One object stands in for four phone services, and the tests pass it for several constructor
    /// parameters at once.
    /// </summary>
    private sealed class Device(PersistentStorageService storage) : IToastMessageService, IClipboardService, IPreferencesService, IPreProcessorSymbolService
    {
        public List<string> Toasts { get; } = [];
        public string Clipboard { get; private set; }
        /// <summary>
        /// Only "DEBUG" is reported as defined; every other symbol answers false.
        /// </summary>
        public bool IsDefined(string symbol) => symbol == "DEBUG";
        public void DisplayShortToast(string message) => Toasts.Add(message);
        public void DisplayLongToast(string message) => Toasts.Add(message);
        /// <summary>
        /// The assignment runs before Task.FromResult, so Clipboard holds the text once the task
        /// exists; it stays null until the first copy, and the diagnostics test waits on that.
        /// </summary>
        public Task SetTextAsync(string text) => Task.FromResult(Clipboard = text);

        // As on the phone, the preferences and the saved settings are one store.
        public T Get<T>(string key, T defaultValue) => storage.ReadSetting(key, defaultValue);
        public void Set<T>(string key, T value) => storage.WriteSetting(key, value);
        /// <summary>
        /// Wipes the whole shared store, so clearing the preferences also clears the saved
        /// settings.
        /// </summary>
        public void Clear() => storage.Clear();
    }

    /// <summary>
    /// One page instance is checked for dev mode visibility, the picker ranges, persistence,
    /// fallback of an out-of-range value, relaying of the certificate rule and the clear-all
    /// command.
    /// </summary>
    [Fact]
    public void Advanced_settings_offer_1_to_8_cameras_and_1_to_50_logins_relay_the_certificate_rule_and_clear_everything()
    {
        var storage = new PersistentStorageService(_directory);
        var device = new Device(storage);
        var container = new DryIocContainerExtension();
        // The build-symbol service is registered before the environment service is built, so the
        // environment can resolve it from the container.
        container.RegisterInstance(typeof(IPreProcessorSymbolService), device);
        container.RegisterEnvironment<DevelopmentEnvironment>(CoreEnvironment.Development);
        // The open generic is registered as a singleton, so the feature-flag overrider resolved
        // below is the same instance that DevModeService gets from this container.
        container.RegisterSingleton(typeof(IValueProviderOverrider<>), typeof(ValueProviderOverrider<>));
        var environment = new EnvironmentService(new ServiceLocator(container));
        var general = new GeneralPersistentSettings(storage);
        var application = new ApplicationPersistentSettings(storage, null, null, null, environment);
        // The proxy is typed as the interface but is a Client underneath, which is what makes the
        // cast in the later assertion work.
        var client = DispatchProxy.Create<IWorkspaceSecurityCenterClient, Client>();
        var featureFlags = container.Resolve<IValueProviderOverrider<IFeatureFlagService>>();
        // This override is set only so the test can later show that clearing the saved settings
        // removes it.
        featureFlags.OverrideValueFor(typeof(bool), "flag", true);

        var page = new AdvancedSettingsPageViewModel(null, client, general, application, new LogonPersistentSettings(storage), new DevModeService(container),
            device, environment, device, new CommandBuilder());

        Assert.True(page.IsDevModeVisible);
        Assert.Equal(Enumerable.Range(1, 8), page.MaxCamerasPerPageValues);
        Assert.Equal(Enumerable.Range(1, 50), page.LoginHistoryCountValues);
        page.MaxCamerasPerPage = 6;
        page.LoginHistoryCount = 30;
        // A fresh storage service over the same folder reads what reached the disk, not the copy
        // held in memory.
        Assert.Equal(6, new GeneralPersistentSettings(new PersistentStorageService(_directory)).MaxCamerasPerPage);
        // 12 is outside the 1 to 8 range, and the page reports 4, the same value expected after
        // clearing.
        general.MaxCamerasPerPage = 12;
        Assert.Equal(4, page.MaxCamerasPerPage);

        // Toggling whatever the current value is guarantees that the setter runs with a changed
        // value.
        page.AllowTrustedRootCertificatesOnly = !page.AllowTrustedRootCertificatesOnly;
        Assert.Equal(page.AllowTrustedRootCertificatesOnly, ((Client)client).AcceptOnlyDnsNameServer);

        // After clearing, the login history count reads 15, the camera count read back from disk
        // is 4, the override is gone, and exactly one toast was shown.
        page.ClearSavedSettingsCommand.Execute();
        Assert.Equal(15, page.LoginHistoryCount);
        Assert.Equal(4, new GeneralPersistentSettings(new PersistentStorageService(_directory)).MaxCamerasPerPage);
        Assert.False(featureFlags.TryGetOverridenValue(typeof(bool), "flag", out _));
        Assert.Single(device.Toasts);
    }

    [Fact]
    public async Task A_colour_set_on_the_dev_mode_advanced_settings_tab_is_the_same_after_a_restart()
    {
        // The colour's field hands back the text it shows, as the phone's does when the tab opens.
        var colour = await OpenAdvancedSettingsTabAsync();
        var shown = colour.Value.ToString();
        colour.Value = shown;
        // Each opening builds a new overrider over a new storage service, so equal values here
        // show that the colour survived through storage and not through an object in memory.
        Assert.Equal(shown, (await OpenAdvancedSettingsTabAsync()).Value);

        colour.Value = "#FF0000";
        Assert.Equal("#FF0000", (await OpenAdvancedSettingsTabAsync()).Value);
    }

    /// <summary>
    /// Starts the app's overrides of the advanced settings over the phone's storage, as at each
    /// start, and opens their dev mode tab; its colour row.
    /// </summary>
    private async Task<DevSettingItem> OpenAdvancedSettingsTabAsync()
    {
        // A new persister and a new storage service on every call behave like a fresh app start
        // over the same folder.
        var overrider = new ValueProviderOverriderPersister<IRoleAdvancedSettingsService>(new ValueProviderOverrider<IRoleAdvancedSettingsService>(), new PersistentStorageService(_directory));
        var tab = new DevModeSettingsPageViewModel<DevModeAdvancedSettingsSource, IValueProviderOverrider<IRoleAdvancedSettingsService>>("Advanced Settings", null,
            new DevModeAdvancedSettingsSource(DispatchProxy.Create<IWorkspaceSecurityCenterClient, Client>(), new StaticPropertiesValueProvider()), overrider, new CommandBuilder());
        // Initialization fills DevSettingItems; the Single call below throws if there is no row
        // with the watermark colour's name, or more than one.
        await tab.InitializeAsync(new NavigationParameters());
        return tab.DevSettingItems.Single(item => item.Label == AdvancedSettingDefinitions.CameraWatermarkColor.Name);
    }

    /// <summary>The user on the filter and export pages the diagnostics page opens.</summary>
    private sealed class DiagnosticsUser : INavigationService
    {
        /// <summary>
        /// The text this user types into the filter page's message field.
        /// </summary>
        public string TypedMessage { get; set; }

        public bool IsNavigating => false;

        /// <summary>
        /// This is the only navigation the test allows. It builds the real filter page, hands it
        /// the parameters, types the message and applies it, then waits up to 10 seconds for the
        /// page to complete the parameters' task; WaitAsync throws a TimeoutException if it does
        /// not.
        /// </summary>
        public async Task<INavigationResult<T>> NavigateAsyncWithResult<T>(string name, TaskCompletionNavigationParameters<T> parameters, bool? useModalNavigation = null)
        {
            Assert.Equal(Lantedor.Mobile.Application.Pages.Pages.DiagnosticsFilter.Id, name);
            var page = new DiagnosticsFilterPageViewModel(this, NullLogger<DiagnosticsFilterPageViewModel>.Instance, new CommandBuilder());
            await page.OnNavigatedTo(parameters);
            page.Message = TypedMessage;
            page.OnApplyCommand.Execute(null);
            return new Shown<T>(await parameters.TaskCompletion.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }

        /// <summary>
        /// Any other navigation throws, so an unexpected page transition fails the test.
        /// </summary>
        public Task<INavigationResult> NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true,
            NavigationType type = NavigationType.Relative, bool isPushModal = false, bool shouldUseModal = false, bool fullscreen = false, bool closeAllModals = false,
            bool forwardResult = true, bool addToNavigationStack = true) => throw new NotSupportedException(name);

        public Task<INavigationResult> GoBackAsync(bool? useModalNavigation = null, bool animated = true, bool animate = true, bool isSafe = false,
            bool activateFallbackPage = false) => throw new NotSupportedException();

        public Task<INavigationResult> CloseAllModalAsync() => throw new NotSupportedException();
    }

    /// <summary>
    /// Wraps the filter result as a navigation that always succeeds with no exception.
    /// </summary>
    private sealed record Shown<T>(T Result) : INavigationResult<T>
    {
        public bool Success => true;

        public Exception Exception => null;
    }

    [Fact]
    public async Task Diagnostics_are_filtered_by_message_and_exported_as_json_text_or_xml_or_copied()
    {
        var storage = new PersistentStorageService(_directory);
        var device = new Device(storage);
        // Two cached entries are queued, the Video error two minutes old and the Logon information
        // one minute old.
        var settings = new ApplicationPersistentSettings(storage, new SerializationService(), null, null, null)
        {
            CachedDiagnostics = new Queue<DiagnosticData>(
            [
                new DiagnosticData("Video", "Error", "Camera stream lost", "tile 2", DateTime.UtcNow.AddMinutes(-2)),
                new DiagnosticData("Logon", "Information", "Signed in", "admin", DateTime.UtcNow.AddMinutes(-1)),
            ])
        };
        var cached = new CachedDiagnosticService(settings, new ThreadService(), NullLogger<CachedDiagnosticService>.Instance);
        var user = new DiagnosticsUser { TypedMessage = "stream" };
        var page = new DiagnosticsPageViewModel(user, device, null, cached, NullLogger<DiagnosticsPageViewModel>.Instance, new CommandBuilder());

        await page.OnNavigatedTo(new NavigationParameters());
        // The page shows three items, one more than the two queued entries.
        Assert.Equal(3, page.DiagnosticItems.Count);
        page.FilterCommand.Execute();
        // The filter command completes asynchronously, so the test polls until the "stream" filter
        // leaves only the Video entry.
        await WaitUntil(() => page.DiagnosticItems.Count == 1);
        Assert.Equal("Camera stream lost", page.DiagnosticItems.Single().Message);

        // Before any choice is made, the stored export format is plain text.
        Assert.Equal(ExportFormat.PlainText, settings.DiagnosticExportFormat);
        var exports = new Dictionary<ExportFormat, string>();
        // Each format gets a new export page; the exported text comes back through the parameters'
        // completion task.
        foreach (var format in new[] { ExportFormat.Json, ExportFormat.PlainText, ExportFormat.Xml })
        {
            var export = new DiagnosticExportPageViewModel(null, null, settings, cached, new InsightAggregator([], NullLogger<InsightAggregator>.Instance), device,
                NullLogger<DiagnosticExportPageViewModel>.Instance, device, new CommandBuilder());
            var parameters = new DiagnosticExportParameters { Diagnostics = page.DiagnosticItems, FilterContext = new DiagnosticFilterContext { Message = "stream" }, TimeFilter = new TimeFilter() };
            await export.OnNavigatedTo(parameters);
            export.SelectedExportFormat = format;
            export.OnExportCommand.Execute(null);
            exports[format] = await parameters.TaskCompletion.Task.WaitAsync(TimeSpan.FromSeconds(10));
            // Only the plain-text pass copies to the clipboard, so the clipboard ends up holding
            // the plain-text export.
            if (format == ExportFormat.PlainText)
            {
                export.CopyToClipboardCommand.Execute(null);
                await WaitUntil(() => device.Clipboard != null);
            }
        }

        // In the JSON export, each entry under Diagnostics carries its tracer as TracerID, and the
        // applied filter's message sits under Insights.Filter.Message.
        Assert.Equal("Camera stream lost", JObject.Parse(exports[ExportFormat.Json])["Diagnostics"]!.First(entry => (string)entry["TracerID"] == "Video")["Message"]!.ToString());
        Assert.Equal("stream", JObject.Parse(exports[ExportFormat.Json])["Insights"]!["Filter"]!["Message"]!.ToString());
        // Plain text writes each entry as tracer, colon, message and then its details.
        Assert.Contains("Video: Camera stream lost tile 2", exports[ExportFormat.PlainText]);
        // The Logon entry, which the filter removed from the page, is still expected in the XML as
        // an Entry with a Tracer attribute, and in the copied text.
        Assert.Contains(XDocument.Parse(exports[ExportFormat.Xml]).Descendants("Entry"), entry => (string)entry.Attribute("Tracer") == "Logon" && (string)entry.Element("Message") == "Signed in");
        Assert.Contains("Signed in", device.Clipboard);
    }

    /// <summary>
    /// Checks up to 200 times with 25 ms between checks, so about 5 seconds, then asserts once
    /// more, so a condition that turns true on the last delay still passes.
    /// </summary>
    internal static async Task WaitUntil(Func<bool> condition)
    {
        for (var tries = 0; !condition() && tries < 200; tries++)
        {
            await Task.Delay(25);
        }

        Assert.True(condition());
    }
}
