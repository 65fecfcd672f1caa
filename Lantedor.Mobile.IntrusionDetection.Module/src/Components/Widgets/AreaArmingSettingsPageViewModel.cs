/*
 * Backs the page where the user picks a scope, an arming type and a delay for one intrusion area
 * and then arms it. OnNavigatedTo wraps the area passed in AreaArmingSettingsParameters and looks
 * up the bypass and force privileges, then LoadData restores the last saved scope and delay from
 * persistent settings. Setting SelectedScope rebuilds ArmingDelays through GetAreaDelays and keeps
 * the previous delay when the new list still offers it. The arm command sends the selection to the
 * arming service, saves scope and delay once it succeeds and goes back; the cancel command only
 * goes back.
 */
#nullable disable
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.IntrusionDetection.Converters;
using Lantedor.Mobile.IntrusionDetection.Enumerations;
using Lantedor.Mobile.IntrusionDetection.PersistentSettings;
using Lantedor.Mobile.IntrusionDetection.Services;
using Lantedor.Mobile.Windows.Controls.Converters;
using Lantedor.Resources;
using Lantedor.Workspace;
using Lantedor.Workspace.Attributes;
using Lantedor.Workspace.RestWrappers.Entities;
using Lantedor.Workspace.SecurityCenterClient;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.IntrusionDetection.Components.Widgets;

/// <summary>
/// ViewModel for the Area Arming Settings page
/// </summary>
[PrivilegeUsage( new[] { "59418401-D108-45DA-9A27-B03B93283E6A", "{A1FFF9F8-818A-4CA2-A6AC-093F8DC45C14}" } )]
public class AreaArmingSettingsPageViewModel : PageViewModelBase
{
    // Placed first in the delay list when the area can delay arm; being TimeSpan.MinValue, it can
    // never equal InstantDelay or any entry of CustomArmingDelays.
    private static readonly TimeSpan DefaultDelay = TimeSpan.MinValue;
    private static readonly TimeSpan InstantDelay = TimeSpan.Zero;
    // Expression-bodied, so each read builds a fresh list of six delays, from 15 seconds up to 10
    // minutes, and no caller can change the shared set.
    private static List<TimeSpan> CustomArmingDelays => new()
    {
        TimeSpan.FromSeconds( 15 ),
        TimeSpan.FromSeconds( 30 ),
        TimeSpan.FromMinutes( 1 ),
        TimeSpan.FromMinutes( 2 ),
        TimeSpan.FromMinutes( 5 ),
        TimeSpan.FromMinutes( 10 ),
    };

    private readonly IToastMessageService _toastService;
    private readonly INavigationService _navigationService;
    private readonly IIntrusionDetectionPersistentSettings _intrusionDetectionPersistentSettings;
    private readonly IIntrusionAreaArmingService _intrusionAreaArmingService;

    private readonly ILogger _logger;

    private bool _hasBypassArmIntrusionAreaPrivilege;
    private bool _hasForceArmIntrusionAreaPrivilege;
    
    private ObservableCollection<TimeSpan> _armingDelays = new();

    private ArmingScopeId? _selectedScope;
    private ArmingTypeId _selectedType;
    public TimeSpan _selectedDelay;

    public IntrusionAreaEntityWrapper _intrusionAreaEntityWrapper;

    /// <summary>
    /// Initializes a new instance of the <see cref="AreaArmingSettingsPageViewModel"/> class.
    /// </summary>
    /// <param name="navigationService">An injected instance of the navigation service.</param>
    /// <param name="toastService">An injected instance of the toast message service.</param>
    /// <param name="intrusionDetectionPersistentSettings">An injected instance of the intrusionDetection persistent settings.</param>
    /// <param name="intrusionAreaArmingService">An injected instance of the intrusion arming service.</param>
    /// <param name="logger">An injected logger.</param>
    /// <param name="commandBuilder">An injected instance of the command builder service.</param>
    public AreaArmingSettingsPageViewModel(
        INavigationService navigationService,
        IToastMessageService toastService,
        IIntrusionDetectionPersistentSettings intrusionDetectionPersistentSettings,
        IIntrusionAreaArmingService intrusionAreaArmingService,
        ILogger<AreaArmingSettingsPageViewModel> logger,
        ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        _toastService = toastService;
        _navigationService = navigationService;
        _intrusionDetectionPersistentSettings = intrusionDetectionPersistentSettings;
        _intrusionAreaArmingService = intrusionAreaArmingService;
        _logger = logger;
        
        SelectMasterScopeCommand = commandBuilder.Build(OnMasterScopeSelectedExecute);
        SelectPerimeterScopeCommand = commandBuilder.Build(OnPerimeterScopeSelectedExecute);
        SelectNormalTypeCommand = commandBuilder.Build(OnNormalTypeSelectedExecute);
        // Bypass and force stay disabled unless the matching privilege is held; the command
        // re-evaluates when that privilege flag changes.
        SelectBypassTypeCommand = commandBuilder.ThatObservesProperty(() => HasBypassArmIntrusionAreaPrivilege).Build(OnBypassTypeSelectedExecute, () => HasBypassArmIntrusionAreaPrivilege);
        SelectForceTypeCommand = commandBuilder.ThatObservesProperty(() => HasForceArmIntrusionAreaPrivilege).Build(OnForceTypeSelectedExecute, () => HasForceArmIntrusionAreaPrivilege);

        // Cancel and Arm can execute only while IsBusy is false, and their handlers set IsBusy for
        // the duration of their awaits.
        CancelCommand = commandBuilder.Build(OnCancelCommandExecute, () => !IsBusy);
        ArmCommand = commandBuilder.Build(OnArmCommandExecute, () => !IsBusy);
    }
    
    /// <summary>
    /// Gets the cancel command.
    /// </summary>
    public IActionCommand CancelCommand { get; }

    /// <summary>
    /// Gets the arm command
    /// </summary>
    public IActionCommand ArmCommand { get; }

    /// <summary>
    /// Gets the select master scope command
    /// </summary>
    public IActionCommand SelectMasterScopeCommand { get; }

    /// <summary>
    /// Gets the select perimeter scope command
    /// </summary>
    public IActionCommand SelectPerimeterScopeCommand { get; }

    /// <summary>
    /// Gets the select normal type command
    /// </summary>
    public IActionCommand SelectNormalTypeCommand { get; }

    /// <summary>
    /// Gets the select bypass type command
    /// </summary>
    public IActionCommand SelectBypassTypeCommand { get; }

    /// <summary>
    /// Gets the select force type command
    /// </summary>
    public IActionCommand SelectForceTypeCommand { get; }
    
    public bool HasBypassArmIntrusionAreaPrivilege
    {
        get => _hasBypassArmIntrusionAreaPrivilege;
        set => SetProperty( ref _hasBypassArmIntrusionAreaPrivilege, value );
    }

    public bool HasForceArmIntrusionAreaPrivilege
    {
        get => _hasForceArmIntrusionAreaPrivilege;
        set => SetProperty( ref _hasForceArmIntrusionAreaPrivilege, value );
    }

    public ObservableCollection<TimeSpan> ArmingDelays
    {
        get => _armingDelays;
        set => SetProperty( ref _armingDelays, value );
    }

    public ArmingScopeId? SelectedScope
    {
        get => _selectedScope;
        // A new scope reruns RefreshDelaySelection, because the delays offered depend on the
        // scope.
        set => SetProperty( ref _selectedScope, value, onChanged: RefreshDelaySelection );
    }

    public ArmingTypeId SelectedType
    {
        get => _selectedType;
        set => SetProperty( ref _selectedType, value );
    }

    public TimeSpan SelectedDelay
    {
        get => _selectedDelay;
        set => SetProperty( ref _selectedDelay, value );
    }

    public IntrusionAreaEntityWrapper IntrusionAreaEntityWrapper
    {
        get => _intrusionAreaEntityWrapper;
        set
        {
            // The privilege flags and the delay list live in their own fields, so their names are
            // raised here to make bound views read them again once the area is replaced.
            SetProperty( ref _intrusionAreaEntityWrapper, value );

            RaisePropertyChanged( nameof( HasBypassArmIntrusionAreaPrivilege ) );
            RaisePropertyChanged( nameof( HasForceArmIntrusionAreaPrivilege ) );
            RaisePropertyChanged( nameof( ArmingDelays ) );
        }
    }

    public bool _displayForceArming = false;

    public bool DisplayForceArming
    {
        get => _displayForceArming;
        set => SetProperty( ref _displayForceArming, value );
    }

    private void OnNormalTypeSelectedExecute()
    {
        SelectedType = ArmingTypeId.Normal;
    }

    private void OnBypassTypeSelectedExecute()
    {
        SelectedType = ArmingTypeId.Bypass;
    }

    private void OnForceTypeSelectedExecute()
    {
        SelectedType = ArmingTypeId.Forced;
    }

    private void OnMasterScopeSelectedExecute()
    {
        SelectedScope = ArmingScopeId.Master;
    }

    private void OnPerimeterScopeSelectedExecute()
    {
        SelectedScope = ArmingScopeId.Perimeter;
    }

    // Runs as async void from a command, so errors from arming and saving are caught here rather
    // than passed to a caller.
    private async void OnArmCommandExecute()
    {
        IsBusy = true;
        var armed = false;

        try
        {
            // With no scope selected, SelectedScope.Value throws InvalidOperationException inside
            // the try. It then ends the same way as a failed arming: the error is logged, the
            // toast is shown and the page stays open.
            armed = await _intrusionAreaArmingService.ArmArea( IntrusionAreaEntityWrapper, SelectedScope.Value, SelectedType, SelectedDelay );
            // A failed arming saves nothing and shows the error toast.
            if( !armed )
                throw new InvalidOperationException( "The intrusion area could not be armed" );

            try
            {
                // Scope goes at index 0 and delay at index 1, the order LoadData reads them back
                // in; SelectedType is not saved.
                _intrusionDetectionPersistentSettings.AreaArmingSettings = new List<string>
                {
                    SelectedScope.ToString(),
                    SelectedDelay.ToString()
                };
            }
            catch( Exception ex )
            {
                _logger.LogError( ex, "An error has occurred while saving persistent settings for Area Arming" );
                // Rethrown so the outer handler also shows the error toast. By this point armed is
                // already true, so the finally block still navigates back even though the settings
                // were not stored.
                throw;
            }
        }
        catch( Exception ex )
        {
            _logger.LogError( ex, "An exception has occurred while arming intrusion area" );
            _toastService.DisplayShortToast( ResourcesProvider.GetString( "STR_ERROR_EXECUTE_ACTION" ) );
        }
        finally
        {
            IsBusy = false;

            // The page goes back once the area is armed, after IsBusy has been cleared; a failed
            // arming keeps it open.
            if( armed )
                await _navigationService.GoBackAsync( animate: true );
        }
    }
    
    private async void OnCancelCommandExecute()
    {
        IsBusy = true;

        try
        {
            await _navigationService.GoBackAsync( animate: true );
        }
        catch( Exception ex )
        {
            // A failed navigation is only logged, with no toast.
            _logger.LogError( ex, "An error has occurred while cancelling from the Area Arming Settings page" );
        }
        finally
        {
            IsBusy = false;
        }
    }

    public override async Task OnNavigatedTo( NavigationParameters parameters )
    {
        await base.OnNavigatedTo( parameters );

        // Any other parameter type leaves the page with no area, no privileges and no restored
        // settings.
        if( parameters is AreaArmingSettingsParameters pageParameters )
        {
            IntrusionAreaEntityWrapper = new IntrusionAreaEntityWrapper( pageParameters.AreaEntity );

            // Each privilege is checked in its own awaited call, using the same two GUIDs listed
            // on the PrivilegeUsage attribute, first for bypass and then for force.
            HasBypassArmIntrusionAreaPrivilege = await IntrusionAreaEntityWrapper.HasPrivilegesAsync( new List<Guid> { new( "59418401-D108-45DA-9A27-B03B93283E6A" ) } );
            HasForceArmIntrusionAreaPrivilege = await IntrusionAreaEntityWrapper.HasPrivilegesAsync( new List<Guid> { new( "{A1FFF9F8-818A-4CA2-A6AC-093F8DC45C14}" ) } );

            // True only when the caller allows it and the user holds at least one of the two
            // privileges; for example, AllowForceArming true with only the bypass privilege gives
            // true.
            DisplayForceArming = pageParameters.AllowForceArming && (HasForceArmIntrusionAreaPrivilege || HasBypassArmIntrusionAreaPrivilege);

            // Runs after the flags and DisplayForceArming are set, because LoadData picks
            // SelectedType from them.
            LoadData();
        }
    }

    private void LoadData()
    {
        try
        {
            _logger.LogInformation( "AreaArmingSettingsPageViewModel -> ReadCustomSettings" );
            var areaArmingSettings = _intrusionDetectionPersistentSettings.AreaArmingSettings;

            // The delay is restored before the scope because setting the scope runs
            // RefreshDelaySelection. That method treats the current SelectedDelay as the previous
            // choice and keeps it only if the new scope's list contains it; otherwise it switches
            // to the first delay offered. If the saved list is null or has fewer than two entries,
            // ElementAt throws and the catch below keeps the defaults.
            SelectedDelay = new TimeSpanToStringConverter().ConvertBack( areaArmingSettings.ElementAt( 1 ) );

            SelectedScope = new ArmingScopeIdToStringConverter().ConvertBack( areaArmingSettings.ElementAt( 0 ) );

            // The preference order is Forced, then Bypass, then Normal; when DisplayForceArming is
            // false, the type is Normal whatever privileges are held.
            SelectedType = DisplayForceArming ? ( HasForceArmIntrusionAreaPrivilege ? ArmingTypeId.Forced : ( HasBypassArmIntrusionAreaPrivilege ? ArmingTypeId.Bypass : ArmingTypeId.Normal ) ) : ArmingTypeId.Normal;
        }
        catch( Exception ex )
        {
            _logger.LogError( ex, "An error has occurred while extracting persistent settings for area arming" );
        }
    }

    private void RefreshDelaySelection()
    {
        try
        {
            // Captured before the list is cleared, so the earlier choice can be checked against
            // the rebuilt list.
            var previousDelaySelection = SelectedDelay;

            // The same collection instance is cleared and refilled rather than replaced, so views
            // bound to ArmingDelays keep their subscription. A null SelectedScope makes .Value
            // throw here, and the catch below logs it.
            ArmingDelays.Clear();
            ArmingDelays.AddRange( GetAreaDelays( IntrusionAreaEntityWrapper, SelectedScope!.Value ) );
            
            if( ArmingDelays.Contains( previousDelaySelection ) )
            {
                // If the delay came through the rebuild unchanged, a change notification is still
                // raised so bound selectors apply it again against the new items; if it changed
                // during the rebuild, it is put back.
                if( SelectedDelay == previousDelaySelection )
                {
                    RaisePropertyChanged( nameof( SelectedDelay ) );
                }
                else
                {
                    SelectedDelay = previousDelaySelection;
                }
            }
            else
            {
                // Example: the old delay was 30 seconds, but the new scope offers only
                // DefaultDelay and InstantDelay, so DefaultDelay is chosen. An empty list gives
                // default(TimeSpan), which is TimeSpan.Zero, the same value as InstantDelay.
                SelectedDelay = ArmingDelays.FirstOrDefault();
            }
        }
        catch( Exception ex )
        {
            _logger.LogError( ex, "An error occured while refreshing delay selection" );
        }
    }

    // This is a lazy iterator, so the area is queried only when the result is enumerated; the
    // order is DefaultDelay, then InstantDelay, then the custom delays. Example: an area that can
    // both delay arm and instant arm for the scope, and has the specify-delay capability, yields
    // eight values: MinValue, Zero, 15 s, 30 s, 1 min, 2 min, 5 min and 10 min. A null area yields
    // nothing.
    internal static IEnumerable<TimeSpan> GetAreaDelays( IntrusionAreaEntityWrapper areaEntity, ArmingScopeId scope )
    {
        if( areaEntity == null )
        {
            yield break;
        }

        // Kept in a local because it gates both DefaultDelay and the custom delays below.
        var canDelayArm = areaEntity.CanDelayArm( scope );

        if( canDelayArm )
        {
            yield return DefaultDelay;
        }

        if( areaEntity.CanInstantArm( scope ) )
        {
            yield return InstantDelay;
        }

        // If the user can delay arm BUT if the area can't specify a delay when arming -> no extra delays.
        if( canDelayArm && areaEntity.HasCanSpecifyDelayOnArmCapability )
        {
            foreach( var delay in CustomArmingDelays )
            {
                yield return delay;
            }
        }
    }
}
