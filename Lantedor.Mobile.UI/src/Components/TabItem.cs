/*
 * Holds one tab's display state: title and icon fixed at creation, selection updated through
 * SetProperty.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.UI.Components
{
	internal sealed class TabItem : Bindable, ITabItem
	{
		public string Title
		{
			get;
			init;
		}

		public string IconXamlUnicode
		{
			get;
			init;
		}

		public bool IsSelected
		{
			get => _isSelected;
			set => SetProperty(ref _isSelected, value);
		}

		bool _isSelected;
	}
}
