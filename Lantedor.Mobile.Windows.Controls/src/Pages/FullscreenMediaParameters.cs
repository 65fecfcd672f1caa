namespace Lantedor.Mobile.Windows.Controls.Pages;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Navigation;

/// <summary>
///   Parameters fro the <see cref="FullscreenMediaPage"/>.
/// </summary>
public sealed class FullscreenMediaParameters : NavigationParameters
{
	/// <summary>
	///   Gets or sets the media items.
	/// </summary>
	public ObservableCollection<MediaItem> MediaItems { get; init; }

	/// <summary>
	///   Gets or sets the commands.
	/// </summary>
	public IList<ExtendedCommand<MediaItem>> Commands { get; init; }

	/// <summary>
	///   Gets or sets the selected index.
	/// </summary>
	public int SelectedIndex { get; init; }
}
