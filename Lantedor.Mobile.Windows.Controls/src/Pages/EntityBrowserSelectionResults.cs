namespace Lantedor.Mobile.Windows.Controls.Pages;

using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

/// <summary>
///   Parameters coming back from the <see cref="EntityBrowserSelectionPage" />.
/// </summary>
public sealed class EntityBrowserSelectionResults
{
	/// <summary>
	///   Gets or sets the results.
	/// </summary>
	/// <value>
	///   The results.
	/// </value>
	public List<IEntity> Entities { get; set; }

	/// <summary>
	///   Gets or sets the filter selected entity type.
	/// </summary>
	/// <value>
	///   The filter selected entity type.
	/// </value>
	public ISet<string> FilterSelectedEntityType { get; set; }

	/// <summary>
	///   Gets or sets a value indicating whether [filter show offline entities].
	/// </summary>
	/// <value>
	///   <c>true</c> if [filter show offline entities]; otherwise, <c>false</c>.
	/// </value>
	public bool FilterShowOfflineEntities { get; set; }
}
