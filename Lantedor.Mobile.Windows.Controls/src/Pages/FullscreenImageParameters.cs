namespace Lantedor.Mobile.Windows.Controls.Pages;

using System;
using Microsoft.Maui.Controls;
using Lantedor.Mobile.Core.Navigation;

/// <summary>
///   Parameters for the <see cref="FullscreenImagePage"/>.
/// </summary>
public sealed class FullscreenImageParameters : NavigationParameters
{
	/// <summary>
	///   Gets or sets the image observable.
	/// </summary>
	public IObservable<ImageSource> ImageObservable { get; set; }

	/// <summary>
	///   Gets or sets the page title.
	/// </summary>
	public string Title { get; set; }
}
