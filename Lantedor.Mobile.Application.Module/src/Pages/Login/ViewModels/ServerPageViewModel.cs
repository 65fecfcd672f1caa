/*
 * View models for a server-choice page and an unsupported-version popup. ServerPageViewModel fills
 * a bindable list from the sign-in history, dropping entries that break enforced settings or point
 * at demo systems, and marks the entry last signed into. The user's pick, or null on close, is
 * passed back through a TaskCompletionSource that arrives with the navigation parameters. An
 * options action sheet lets the user set or clear an alias or remove an entry, and each of these
 * ends by rebuilding the list. The popup binds its checkbox straight to a persistent setting,
 * re-raises that setting's changes, and completes its own task with true on close.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Extensions;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Resources;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.Application.Pages.Login.ViewModels
{
  /// <summary>
  /// View model used by ServerPage
  /// </summary>
  public partial class ServerPageViewModel : PageViewModelBase
  {
    /// <summary>
    /// The action sheet returns the chosen button text, so these same strings are compared against
    /// its result to decide which action runs.
    /// </summary>
    readonly string LABEL_REMOVE_SYSTEM = ResourcesProvider.GetString("STE_LABEL_REMOVE_SYSTEM");
    readonly string LABEL_SET_ALIAS = ResourcesProvider.GetString("STE_LABEL_SET_ALIAS");
    readonly string LABEL_CLEAR_ALIAS = ResourcesProvider.GetString("STE_LABEL_CLEAR_ALIAS");
    readonly string LABEL_OPTIONS = ResourcesProvider.GetString("STE_LABEL_OPTIONS");
    readonly string LABEL_APPLY = ResourcesProvider.GetString("STR_APPLY");
    readonly string LABEL_CANCEL = ResourcesProvider.GetString("STR_CANCEL");

    /// <summary>
    /// Set only in OnNavigatedTo from ServerParameters; until then it is null and the ?. calls make
    /// selecting or closing do nothing.
    /// </summary>
    private TaskCompletionSource<SignInInfo?> _taskCompletion;
    
    private readonly ISignInHistoryService _signInHistoryService;
    private readonly IDemoSystemService _demoSystemService;
    private readonly IPageDialogService _pageDialogService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly ISignInInfoTokenService _signInInfoTokenService;
    private readonly ILogger _logger;
    
    /// <summary>
    /// When false, the entry marked current can be neither selected nor removed.
    /// </summary>
    private bool _enableCurrentConnection;
    private ObservableCollection<SignInInfoItem> _priorSignInInfos = new();

    public bool EnableCurrentConnection
    {
      get => _enableCurrentConnection;
      private set => SetProperty(ref _enableCurrentConnection, value);
    }

    public ObservableCollection<SignInInfoItem> PriorSignInInfos
    {
      get => _priorSignInInfos;
      private set => SetProperty(ref _priorSignInInfos, value);
    }

    public IActionCommand<SignInInfoItem> ServerSelectedCommand { get; }

    public IAsyncCommand<SignInInfoItem> OptionsRequestedCommand { get; }

    public IActionCommand CloseDialogCommand { get; }
    
    public ServerPageViewModel(
      ISignInHistoryService signInHistoryService,
      IDemoSystemService demoSystemService,
      IPageDialogService pageDialogService,
      INavigationService navigationService,
      IApplicationPersistentSettings applicationPersistentSettings,
      ISignInInfoTokenService signInInfoTokenService,
      ICommandBuilder commandBuilder,
      ILogger<ServerPageViewModel> logger): base(navigationService, commandBuilder)
    {
      ServerSelectedCommand = commandBuilder.Build<SignInInfoItem>(OnServerSelectedCommandExecute, OnServerSelectedCommandCanExecute);
      OptionsRequestedCommand = commandBuilder.Build<SignInInfoItem>(OnOptionsRequestedCommandExecuteAsync);
      CloseDialogCommand = commandBuilder.Build(OnCompletedCommandExecute);
      _signInHistoryService = signInHistoryService;
      _demoSystemService = demoSystemService;
      _pageDialogService = pageDialogService;
      _applicationPersistentSettings = applicationPersistentSettings;
      _signInInfoTokenService = signInInfoTokenService;
      _logger = logger;
      // Runs last because it reads the history, settings and demo services assigned just above.
      LoadHistory();
    }

    /// <inheritdoc />
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
      await base.OnNavigatedTo(parameters);

      // Any other parameter type leaves EnableCurrentConnection and the task unchanged.
      if (parameters is ServerParameters pageParameters)
      {
        EnableCurrentConnection = pageParameters.EnableCurrentConnection;
        _taskCompletion = pageParameters.TaskCompletion;
      }
    }

    private void LoadHistory()
    {
      // The existing collection is cleared and refilled in place, so the bound list gets change
      // notifications without the property being reassigned.
      PriorSignInInfos.Clear();
      var items = GetSignInHistory();

      foreach (var item in items)
      {
        PriorSignInInfos.Add(new SignInInfoItem(item) {IsCurrent = IsLatest(item)});
      }
    }

    private void OnCompletedCommandExecute()
    {
      try
      {
        // TrySetResult leaves an already completed task alone instead of throwing, so whichever of
        // close or select happens first decides the result.
        _taskCompletion?.TrySetResult(null);
      }
      catch (Exception ex)
      {
        _logger.LogError(ex, "An error has occurred while navigating back with selection from Servers page");
      }
    }
    

    private bool OnServerSelectedCommandCanExecute(SignInInfoItem? signInInfoItem)
    {
      // Example: with EnableCurrentConnection false, the current entry gives IsCurrent == false as
      // false, so it is disabled while every other entry is enabled; a null item is only allowed
      // when EnableCurrentConnection is true.
      return EnableCurrentConnection || signInInfoItem?.IsCurrent == false;
    }

    private void OnServerSelectedCommandExecute(SignInInfoItem? signInInfoItem)
    {
      try
      {
        // A null item completes the task with null, the same result as closing.
        _taskCompletion?.TrySetResult(signInInfoItem?.Info);
      }
      catch (Exception ex)
      {
        _logger.LogError(ex, "An error has occurred while navigating back with selection from Servers page");
      }
    }
    
    private async Task OnOptionsRequestedCommandExecuteAsync(SignInInfoItem? signInInfoItem)
    {
      if (signInInfoItem == null)
      {
        return;
      }
      
      // Example: current entry, EnableCurrentConnection false, alias set gives true, so only Clear
      // and Set alias are offered and the entry in use cannot be removed; with
      // EnableCurrentConnection true the key is false for every entry and removal is always
      // offered.
      var options = (signInInfoItem.IsCurrent && !EnableCurrentConnection) switch
                    {
                      false when signInInfoItem.HasAlias => new[] {LABEL_CLEAR_ALIAS, LABEL_SET_ALIAS, LABEL_REMOVE_SYSTEM},
                      false                              => new[] {LABEL_SET_ALIAS, LABEL_REMOVE_SYSTEM},
                      true when signInInfoItem.HasAlias  => new[] {LABEL_CLEAR_ALIAS, LABEL_SET_ALIAS},
                      _                                  => new[] {LABEL_SET_ALIAS}
                    };

      // Cancel, or any result matching none of the three labels, falls through every branch and
      // changes nothing.
      var result = await _pageDialogService.DisplayActionSheetAsync(LABEL_OPTIONS, LABEL_CANCEL, null, options);

      if (result == LABEL_SET_ALIAS)
      {
        await SetDirectoryAlias(signInInfoItem);
      }
      else if (result == LABEL_CLEAR_ALIAS)
      {
        // Called without an alias, SetAlias stores null, and the item's Alias then shows the
        // Directory instead.
        SetAlias(signInInfoItem);
        LoadHistory();
      }
      else if (result == LABEL_REMOVE_SYSTEM)
      {
        await RemoveLoginFromHistoryAsync(signInInfoItem.Info);
        LoadHistory();
      }
    }

    /// <summary>
    /// Returns true once the alias is stored, false on cancel or error; the dialog opens with the
    /// current alias, or empty, and accepts at most 30 characters.
    /// </summary>
    private async Task<bool> SetDirectoryAlias(SignInInfoItem signInInfoItem)
    {
      try
      {
        var newAlias = await _pageDialogService.ShowInputDialog(
          LABEL_SET_ALIAS,
          signInInfoItem.Info.Alias ?? string.Empty,
          LABEL_APPLY,
          LABEL_CANCEL,
          maxLength: 30);

        // The text the dialog returns is stored as it is.
        SetAlias(signInInfoItem, newAlias);
        LoadHistory();

      }
      catch (TaskCanceledException)
      {
        // Cancellation counts as the user backing out, so it is not logged.
        return false;
      }
      catch (Exception ex)
      {
        _logger.LogError(ex, ex.Message);
        return false;
      }

      return true;
    }

    private IEnumerable<SignInInfo> GetSignInHistory()
    {
      // ToArray runs both filters once per load, before any item is built.
      return _signInHistoryService.GetSignInHistory()
                                  .Where(signInInfo =>
                                         {
                                           return
                                             _applicationPersistentSettings.IsSignInInfoRespectingEnforcedValues(signInInfo)
                                             && _demoSystemService.IsDemoSystem(signInInfo.Directory) == false;
                                         }).ToArray();
    }

    /// <summary>
    /// True for the entry last signed into.
    /// </summary>
    private bool IsLatest(SignInInfo signInInfo)
    {
      // SignInInfo supports with, so Equals compares values rather than references.
      return signInInfo.Equals(_signInHistoryService.GetLastSignedInWith());
    }

    private void SetAlias(SignInInfoItem signInInfoItem, string? alias = null)
    {
      var current = signInInfoItem.Info;
      // with gives a changed copy, and ModifyEntry receives both copies so the service can find
      // the old entry and replace it.
      var modified = current with {Alias = alias};
      _signInHistoryService.ModifyEntry(current, modified);
    }

    /// <summary>
    /// Removes the entry from the login history and removes its token as well.
    /// </summary>
    /// <param name="signInInfo">Login info of the entry to remove from login history.</param>
    private async Task RemoveLoginFromHistoryAsync(SignInInfo signInInfo)
    {
      // The entry leaves the history first and its stored token is removed afterwards.
      _signInHistoryService.Remove(signInInfo);
      await _signInInfoTokenService.RemoveTokenInfoAsync(signInInfo);
    }
  }

  /// <summary>
  /// View model for ServerPage list
  /// </summary>
  public class SignInInfoItem : Bindable
  {
    /// <summary>
    /// A snapshot of the entry; after an edit the list is rebuilt with new items rather than
    /// updating this one.
    /// </summary>
    public readonly SignInInfo Info;

    private bool _isCurrent;
    public bool HasAlias => Info.HasAlias;

    /// <summary>
    /// Falls back to the directory so every row has a label.
    /// </summary>
    public string? Alias => Info.Alias ?? Directory;

    public string Username => Info.Username;

    public string Directory => Info.Directory;

    public bool IsCurrent
    {
      get => _isCurrent;
      set => SetProperty(ref _isCurrent, value);
    }

    public SignInInfoItem(SignInInfo? signInInfo)
    {
      Info = signInInfo;
    }
  }

  [ExcludeFromCodeCoverage(Justification = "Modification of existing code, to refactor later")]
  internal sealed class UnsupportedVersionPopupPageViewModel : PageViewModelBase
  {
    private readonly IUnsupportedOSVersionService _unsupportedOSVersionService;
    private readonly IApplicationPersistentSettings _applicationPersistentSettings;
    private readonly ILogger _logger;
    private TaskCompletionSource<bool> _taskCompletion;
    
    public IActionCommand CloseDialogCommand { get; }

    /// <summary>
    /// Has no backing field: reads and writes go straight to the persistent setting, so a checkbox
    /// change is stored at once.
    /// </summary>
    public bool HasCheckedIUnderstand
    {
      get => _applicationPersistentSettings.DisableUnsupportedVersionPopup;
      set => _applicationPersistentSettings.DisableUnsupportedVersionPopup = value;
    }

    public string MessageToDisplay => _unsupportedOSVersionService.GetFullMessage();

    public UnsupportedVersionPopupPageViewModel(
      INavigationService navigationService, 
      IUnsupportedOSVersionService unsupportedOSVersionService,
      IApplicationPersistentSettings applicationPersistentSettings,
      ICommandBuilder commandBuilder,
      ILogger<UnsupportedVersionPopupPageViewModel> logger) : base(navigationService, commandBuilder)
    {
      _unsupportedOSVersionService = unsupportedOSVersionService;
      _applicationPersistentSettings = applicationPersistentSettings;
      // The handler is removed in Destroy when destroying is true, so the settings object stops
      // calling back into this view model.
      _applicationPersistentSettings.PropertyChanged += ApplicationPersistentSettingsOnPropertyChanged;
      _logger = logger;
      CloseDialogCommand = commandBuilder.Build(OnCloseCommandExecute);
    }

    private void ApplicationPersistentSettingsOnPropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
    {
      // Changes to any other setting are ignored.
      if (args.PropertyName != nameof(IApplicationPersistentSettings.DisableUnsupportedVersionPopup))
      {
        return;
      }
      // Needed because the property has no field for SetProperty to raise on; this also keeps the
      // checkbox in step when the setting changes elsewhere.
      RaisePropertyChanged(nameof(HasCheckedIUnderstand));
      _logger.LogInformation("Setting DisableUnsupportedVersionPopup changed to: {HasCheckedIUnderstand}", HasCheckedIUnderstand);
    }
    
    private void OnCloseCommandExecute()
    {
      // The popup has one outcome, so it always completes with true.
      _taskCompletion?.TrySetResult(true);
    }

    /// <inheritdoc />
    public override async Task OnNavigatedTo(NavigationParameters parameters)
    {
      await base.OnNavigatedTo(parameters);

      if (parameters is UnsupportedVersionPopupParameters pageParameters)
      {
        // Any other parameter type leaves the task unset, and closing then does nothing.
        _taskCompletion = pageParameters.TaskCompletion;
      }
    }

    /// <inheritdoc />
    protected override void Destroy(bool destroying)
    {
      base.Destroy(destroying);
      if (destroying)
      {
        // Only a real destroy removes the handler; a call with false keeps the subscription.
        _applicationPersistentSettings.PropertyChanged -= ApplicationPersistentSettingsOnPropertyChanged;
      }
    }
  }
}
