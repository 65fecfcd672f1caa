using System.ComponentModel;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.IntrusionDetection.Components.Widgets;
using Lantedor.Mobile.IntrusionDetection.Enumerations;
using Lantedor.Mobile.IntrusionDetection.PersistentSettings;
using Lantedor.Mobile.IntrusionDetection.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.Intrusion;

/// <summary>
/// The arm button of the area arming settings page: the choices are saved and the page closes
/// only when the area was armed; otherwise the error is shown and the page stays.
/// </summary>
public class AreaArmingTests
{
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void ArmingSavesTheChoicesAndGoesBackOnlyWhenTheAreaIsArmed(bool armed)
    {
        var page = new ArmingPage(() => Task.FromResult(armed));

        page.Arm(ArmingScopeId.Perimeter);

        // Worked case: armed true gives one go-back, the scope's name saved first and no toast;
        // false gives no go-back, nothing saved and one toast.
        Assert.Equal(armed ? 1 : 0, page.Navigation.GoBackCount);
        Assert.Equal(armed ? "Perimeter" : null, page.Settings.Saved?.First());
        Assert.Equal(armed ? 0 : 1, page.Toasts.Messages.Count);
        Assert.False(page.ViewModel.IsBusy);
    }

    [Fact]
    public void AnArmingThatFailsShowsTheErrorAndStaysOnThePage()
    {
        // A faulted task stands for arming that throws instead of answering false.
        var page = new ArmingPage(() => Task.FromException<bool>(new HttpRequestException("The server cannot be reached")));

        page.Arm(ArmingScopeId.Master);

        Assert.Equal(0, page.Navigation.GoBackCount);
        // Null means the settings setter was never called, which is not the same as an empty list
        // being saved.
        Assert.Null(page.Settings.Saved);
        Assert.Single(page.Toasts.Messages);
        Assert.True(page.ViewModel.ArmCommand.CanExecute(null));
    }

    [Fact]
    public void BypassAndForceAreOfferedOnceTheirPrivilegesAreKnownAfterTheArea()
    {
        var page = new ArmingPage(() => Task.FromResult(true));
        var offered = new List<string>();
        // Each handler records a name only when the change leaves its command executable, so the
        // list gives the order in which the two became available.
        page.ViewModel.SelectBypassTypeCommand.CanExecuteChanged += (_, _) =>
        {
            if (page.ViewModel.SelectBypassTypeCommand.CanExecute(null)) offered.Add("bypass");
        };
        page.ViewModel.SelectForceTypeCommand.CanExecuteChanged += (_, _) =>
        {
            if (page.ViewModel.SelectForceTypeCommand.CanExecute(null)) offered.Add("force");
        };

        // As on navigation: the area first, then the privileges the server grants on it.
        page.ViewModel.IntrusionAreaEntityWrapper = null;
        // Bypass is granted before force, which is why bypass is expected first.
        page.ViewModel.HasBypassArmIntrusionAreaPrivilege = true;
        page.ViewModel.HasForceArmIntrusionAreaPrivilege = true;

        Assert.Equal(["bypass", "force"], offered);
    }

    private sealed class ArmingPage
    {
        public ArmingPage(Func<Task<bool>> armArea)
        {
            ViewModel = new AreaArmingSettingsPageViewModel(Navigation, Toasts, Settings, new ArmingService(armArea),
                NullLogger<AreaArmingSettingsPageViewModel>.Instance, new CommandBuilder());
        }

        public Navigation Navigation { get; } = new();
        public Toasts Toasts { get; } = new();
        public Settings Settings { get; } = new();
        public AreaArmingSettingsPageViewModel ViewModel { get; }

        public void Arm(ArmingScopeId scope)
        {
            ViewModel.SelectedScope = scope;
            ViewModel.ArmCommand.Execute(null);
        }
    }

    /// <summary>
    /// Ignores the area, scope, type and delay and returns whatever the test's delegate gives.
    /// </summary>
    private sealed class ArmingService(Func<Task<bool>> armArea) : IIntrusionAreaArmingService
    {
        public Task<bool> ArmArea(IIntrusionAreaEntity area, ArmingScopeId scope, ArmingTypeId type, TimeSpan delay) => armArea();
    }

    private sealed class Navigation : INavigationService
    {
        public int GoBackCount { get; private set; }
        public bool IsNavigating => false;

        public Task<INavigationResult> GoBackAsync(bool? useModalNavigation = null, bool animated = true, bool animate = true, bool isSafe = false, bool activateFallbackPage = false)
        {
            GoBackCount++;
            return Task.FromResult<INavigationResult>(null);
        }

        public Task<INavigationResult> NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true, Lantedor.Mobile.Core.Services.NavigationType type = Lantedor.Mobile.Core.Services.NavigationType.Relative, bool isPushModal = false, bool shouldUseModal = false, bool fullscreen = false, bool closeAllModals = false, bool forwardResult = true, bool addToNavigationStack = true) => throw new NotSupportedException();
        public Task<INavigationResult<T>> NavigateAsyncWithResult<T>(string name, TaskCompletionNavigationParameters<T> parameters, bool? useModalNavigation = null) => throw new NotSupportedException();
        public Task<INavigationResult> CloseAllModalAsync() => throw new NotSupportedException();
    }

    private sealed class Toasts : IToastMessageService
    {
        public List<string> Messages { get; } = [];
        public void DisplayShortToast(string message) => Messages.Add(message);
        public void DisplayLongToast(string message) => Messages.Add(message);
    }

    private sealed class Settings : IIntrusionDetectionPersistentSettings
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public List<string> Saved { get; private set; }

        public List<string> AreaArmingSettings
        {
            // Reads give an empty list until something is saved, while Saved itself stays null, so
            // tests can tell an unsaved page from an empty save.
            get => Saved ?? [];
            set => Saved = value;
        }

        public Dictionary<string, object> GetAllSettings() => [];
        public string GetAllSettingsToString() => string.Empty;
    }
}
