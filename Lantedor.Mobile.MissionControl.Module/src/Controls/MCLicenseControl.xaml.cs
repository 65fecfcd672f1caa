using Lantedor.Mobile.UI.Components;
using Lantedor.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.Controls
{
	/// <summary>
	/// Class to display mobile responder license status
	/// </summary>
	public partial class MCLicenseControl : ExtendedContentView
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MCLicenseControl"/> class.
		/// </summary>
		public MCLicenseControl()
		{
			// The view only shows static resource texts for the reached user limit; it has no
			// bindings of its own.
			InitializeComponent();
		}
	}
}
