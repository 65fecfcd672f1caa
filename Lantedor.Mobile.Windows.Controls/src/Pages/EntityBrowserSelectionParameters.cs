namespace Lantedor.Mobile.Windows.Controls.Pages;

using System;
using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Resources;

/// <summary>
///   Paramaters for what we are looking for in the <see cref="EntityBrowserSelectionPage" />.
/// </summary>
public sealed class EntityBrowserSelectionParameters :
	TaskCompletionNavigationParameters<EntityBrowserSelectionResults>, IEntityBrowserParameters
{
	/// <summary>
	///   Gets the default/initial selection when the browser is displayed.
	/// </summary>
	public ISet<string> DefaultEntityTypes { get; set; }

	/// <summary>
	///   Gets the multi-selectable.
	/// </summary>
	public ISet<string> MultiSelectableEntityTypes { get; set; }

	/// <summary>
	///   Gets a value indicating whether this instance is flat.
	/// </summary>
	/// <value>
	///   <c>true</c> if this instance is flat; otherwise, <c>false</c>.
	/// </value>
	public bool IsFlat => false;

	/// <summary>
	///   Gets a value indicating whether this instance can play selection.
	/// </summary>
	/// <value>
	///   <c>true</c> if this instance can play selection; otherwise, <c>false</c>.
	/// </value>
	public bool CanPlaySelection => false;

	/// <summary>
	///   Gets a value indicating whether this instance can favorite.
	/// </summary>
	/// <value>
	///   <c>true</c> if this instance can favorite; otherwise, <c>false</c>.
	/// </value>
	public bool CanFavorite => false;

	/// <summary>
	///   Gets a value indicating whether this instance can filter.
	/// </summary>
	/// <value>
	///   <c>true</c> if this instance can filter; otherwise, <c>false</c>.
	/// </value>
	public bool CanFilter => true;

	/// <summary>
	///   Whether this parameters let EntityBrowser page display offline entities.
	/// </summary>
	public bool CanShowOfflineEntities { get; set; } = true;

	/// <summary>
	///   Whether we want to show offline entities.
	/// </summary>
	public bool ShowOfflineEntities { get; set; } = true;

	/// <summary>
	///   Gets or sets the allowed selection.
	/// </summary>
	/// <value>
	///   The allowed selection.
	/// </value>
	public EntityBrowser.AllowedSelectionEnum AllowedSelection { get; set; }

	/// <summary>
	///   Gets the excluded entities.
	/// </summary>
	/// <value>
	///   The excluded entities.
	/// </value>
	public ISet<Guid> ExcludedEntities { get; set; }

	/// <summary>
	///   Gets the page title.
	/// </summary>
	/// <value>
	///   The page title.
	/// </value>
	public string PageTitle { get; set; } = ResourcesProvider.GetString("STR_FILTERS", false);

	/// <summary>
	///   Gets the selected entity types.
	/// </summary>
	/// <value>
	///   The selected entity types.
	/// </value>
	public ISet<string> SelectedEntityTypes { get; set; }

	/// <summary>
	///   Gets the selection mode.
	/// </summary>
	/// <value>
	///   The selection mode.
	/// </value>
	public EntityBrowser.SelectionModeEnum SelectionMode { get; set; } = EntityBrowser.SelectionModeEnum.MultiSelection;

	/// <summary>
	///   Whether the selection should stay multi-select.
	/// </summary>
	public bool ShouldStayMultiselect { get; set; } = true;

	/// <summary>
	///   Gets the selection.
	/// </summary>
	/// <value>
	///   The selection.
	/// </value>
	public ISet<Guid> InitialSelection { get; set; }

	/// <summary>
	///   The key of the root area entity where new camera groups should be saved to.
	/// </summary>
	public string SaveToRootAreaEntityKey { get; set; }

	/// <summary>
	///   The key of the root area entity where the search is starting from.
	/// </summary>
	public string StartFromRootAreaEntityKey { get; set; }

	/// <summary>
	///   The id of the display Root entity.
	/// </summary>
	public Guid InitialRootEntityId { get; set; } = Guid.Empty;
}
