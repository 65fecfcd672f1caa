using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Resources;
using Lantedor.Workspace.ExternalActions.ExternalActionContexts;

namespace Lantedor.Mobile.General.ExternalActions;

/// <summary>
/// Side menu entry of the threat level: shows the threat level set on the system, in its color,
/// and opens the threat level page.
/// </summary>
internal sealed class ThreatLevelExternalAction : ExternalModuleActionBase<SideMenuContext>
{
    /// <summary>
    /// Id the side menu orders its entries by.
    /// </summary>
    internal static readonly Guid ActionId = new("afd77721-343d-4843-a31e-65e060b39676");

    private readonly INavigationService _navigationService;
    private readonly IThreatLevelService _threatLevelService;
    private readonly IThreadService _threadService;

    public ThreatLevelExternalAction(INavigationService navigationService,
                                     IThreatLevelService threatLevelService,
                                     IThreadService threadService,
                                     ICommandBuilder commandBuilder)
        : base(commandBuilder)
    {
        _navigationService = navigationService;
        _threatLevelService = threatLevelService;
        _threadService = threadService;

        Id = ActionId;
        Icon = Lantedor.Client.Enums.Icons.SirenBright;
        IsEnable = true;
        IsVisible = true;

        _threatLevelService.SelectedThreatLevelChanged += OnSelectedThreatLevelChanged;
        Update();
    }

    protected override async Task ExecuteAsync(SideMenuContext context)
    {
        await _navigationService.NavigateAsync(Lantedor.Mobile.Interfaces.Pages.ThreatLevel.Id, new ThreatLevelParameters { ShowHeader = true }, true);
    }

    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            _threatLevelService.SelectedThreatLevelChanged -= OnSelectedThreatLevelChanged;
        }

        base.Dispose(isDisposing);
    }

    private void OnSelectedThreatLevelChanged(object sender, EventArgs e) => _threadService.InvokeOnMainThread(Update);

    /// <summary>
    /// The name of the threat level set, else the plain entry name; its color, else the default.
    /// </summary>
    private void Update()
    {
        var selected = _threatLevelService.SelectedThreatLevel;
        DisplayText = selected == null ? ResourcesProvider.GetString("Str_ThreatLevels") : selected.Name;
        DisplayTextColor = selected?.Color;
        IconColor = selected?.Color;
    }
}
