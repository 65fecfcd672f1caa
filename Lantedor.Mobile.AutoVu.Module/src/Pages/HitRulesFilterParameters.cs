using System;
using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Windows.Controls;
using Lantedor.Mobile.Windows.Controls.Pages;
using EntityBrowser = Lantedor.Mobile.Windows.Controls.EntityBrowser;

namespace Lantedor.Mobile.AutoVu.Pages;

/// <summary>
/// Parameters to display the entity filter dialog for hit rules.
/// </summary>
public sealed class HitRulesFilterParameters : TaskCompletionNavigationParameters<ISet<Guid>>, IEntityBrowserParameters
{
    /// <inheritdoc />
    public Guid InitialRootEntityId { get; set; } = Guid.Empty;

    /// <inheritdoc />
    public ISet<Guid> ExcludedEntities { get; set; } = null;

    /// <inheritdoc />
    public ISet<Guid> InitialSelection { get; set; }

    /// <inheritdoc />
    public bool ShouldStayMultiselect => true;

    /// <inheritdoc />
    public bool ShowOfflineEntities => false;

    /// <inheritdoc />
    public ISet<string> DefaultEntityTypes => new HashSet<string>() { "Hotlists", "OvertimeRules", "Permits", "PermitRules" };

    /// <inheritdoc />
    public ISet<string> MultiSelectableEntityTypes => new HashSet<string>() { "Hotlists", "OvertimeRules", "Permits", "PermitRules" };

    /// <inheritdoc />
    public ISet<string> SelectedEntityTypes { get; set; }

    /// <inheritdoc />
    public string SaveToRootAreaEntityKey => string.Empty;

    /// <inheritdoc />
    public string StartFromRootAreaEntityKey => string.Empty;

    /// <inheritdoc />
    public EntityBrowser.SelectionModeEnum SelectionMode => EntityBrowser.SelectionModeEnum.MultiSelection;

    /// <inheritdoc />
    public bool IsFlat => true;

    /// <inheritdoc />
    public bool CanPlaySelection => false;

    /// <inheritdoc />
    public bool CanFavorite => false;

    /// <inheritdoc />
    public bool CanFilter => false;

    /// <inheritdoc />
    public EntityBrowser.AllowedSelectionEnum AllowedSelection => EntityBrowser.AllowedSelectionEnum.Default;
}
