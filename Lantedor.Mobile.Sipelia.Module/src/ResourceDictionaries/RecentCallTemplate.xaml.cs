/*
 * Code-behind for a MAUI resource dictionary; the constructor loads its XAML-defined resources.
 */
using Microsoft.Maui.Controls;
namespace Lantedor.Mobile.Sipelia.ResourceDictionaries;
public partial class RecentCallTemplate : global::Microsoft.Maui.Controls.ResourceDictionary {
	
	public RecentCallTemplate() {
		InitializeComponent();
	}
}
