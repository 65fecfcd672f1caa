/*
 * Builds the door override page in code and binds each control to an automatically wired view
 * model. Lock state and duration type each use a pair of option rows over the IsLocked or
 * IsStartingNow flag. When IsStartingNow is true the duration and unit pickers show; when it is
 * false the date controls show instead. The end date's minimum binds to the start date, so it
 * cannot be picked earlier. Helpers build labels, rows and localized text.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Lantedor.Resources;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.Windows.Controls.Controls;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.Core.Mvvm;
#nullable disable

namespace Lantedor.Mobile.AccessControl.Pages.Views
{
	public partial class OverrideDoorSchedulePage : ContentPage
	{
		/// <summary>
		/// Set only by InitializeComponent, which also registers both controls by name in the
		/// page's name scope.
		/// </summary>
		private DateTimeControl _startDate;
		private DateTimeControl _endDate;

		public OverrideDoorSchedulePage()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The attributes promise callers that both date fields are non-null afterwards, so both
		/// assignments below must stay.
		/// </summary>
		[MemberNotNull("_startDate")]
		[MemberNotNull("_endDate")]
		private void InitializeComponent()
		{
			var notConverter = new NotConverter();
			var resources = new ResourceDictionary();
			var saveItem = new ToolbarItem();
			var layout = new VerticalStackLayout();
			var startDate = new DateTimeControl();
			var endDate = new DateTimeControl();

			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);
			nameScope.RegisterName("_startDate", startDate);
			if (startDate.StyleId == null) startDate.StyleId = "_startDate";
			nameScope.RegisterName("_endDate", endDate);
			if (endDate.StyleId == null) endDate.StyleId = "_endDate";
			_startDate = startDate;
			_endDate = endDate;

			Resources = resources;
			resources.Add("NotConverter", notConverter);
			SetValue(ViewModelHelper.AutowireViewModelProperty, true);
			SetBinding(TitleProperty, Localized("STR_OVERRIDE_DOOR"));

			saveItem.SetBinding(MenuItem.CommandProperty, new Binding("SaveCommand"));
			saveItem.SetBinding(MenuItem.TextProperty, Localized("STR_SAVE"));
			ToolbarItems.Add(saveItem);

			layout.Padding = new Thickness(20d, 0d);

			layout.Children.Add(CreateSectionLabel("STR_NEW_DOOR_STATE", new Thickness(0d, 20d, 0d, 0d)));
			layout.Children.Add(CreateOptionCell("SetLockedStateCommand", "STR_LOCKED", "IsLocked", null));
			layout.Children.Add(CreateOptionCell("SetUnlockedStateCommand", "STR_UNLOCKED", "IsLocked", notConverter));

			layout.Children.Add(CreateSectionLabel("STR_DURATION_TYPE", new Thickness(0d, 8d, 0d, 0d)));
			layout.Children.Add(CreateOptionCell("StartingNowCommand", "STR_STARTING_NOW", "IsStartingNow", null));
			layout.Children.Add(CreateOptionCell("SpecificDurationCommand", "STR_SPECIFIC_DURATION", "IsStartingNow", notConverter));

			var durationPicker = new PickerControl
			{
				ControlTemplate = SeparatorTemplate(),
				Margin = new Thickness(0d, 8d, 0d, 0d)
			};
			durationPicker.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartingNow"));
			durationPicker.SetBinding(PickerControl.PickerValuesProperty, new Binding("DurationValues"));
			durationPicker.SetBinding(PickerControl.SelectedValueProperty, new Binding("SelectedDurationValue", BindingMode.TwoWay));
			durationPicker.SetBinding(PickerControl.TextProperty, Localized("STR_DURATION"));
			layout.Children.Add(durationPicker);

			var unitPicker = new PickerControl
			{
				ControlTemplate = SeparatorTemplate()
			};
			unitPicker.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartingNow"));
			unitPicker.SetBinding(PickerControl.PickerValuesProperty, new Binding("DurationUnits"));
			unitPicker.SetBinding(PickerControl.SelectedValueProperty, new Binding("SelectedDurationUnit", BindingMode.TwoWay));
			unitPicker.SetBinding(PickerControl.TextProperty, Localized("STR_UNIT"));
			layout.Children.Add(unitPicker);

			startDate.Margin = new Thickness(0d, 8d, 0d, 0d);
			startDate.ControlTemplate = SeparatorTemplate();
			startDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartingNow", converter: notConverter));
			startDate.SetBinding(DateTimeControl.MaximumDateProperty, new Binding("MaximumDate"));
			startDate.SetBinding(DateTimeControl.MinimumDateProperty, new Binding("MinimumDate"));
			startDate.SetBinding(DateTimeControl.SelectedDateProperty, new Binding("StartDate", BindingMode.TwoWay));
			startDate.SetBinding(DateTimeControl.TextProperty, Localized("STR_FROM"));
			layout.Children.Add(startDate);

			endDate.ControlTemplate = SeparatorTemplate();
			endDate.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsStartingNow", converter: notConverter));
			endDate.SetBinding(DateTimeControl.MaximumDateProperty, new Binding("MaximumDate"));
			endDate.SetBinding(DateTimeControl.MinimumDateProperty, new Binding("StartDate"));
			endDate.SetBinding(DateTimeControl.SelectedDateProperty, new Binding("EndDate", BindingMode.TwoWay));
			endDate.SetBinding(DateTimeControl.TextProperty, Localized("STR_TO"));
			layout.Children.Add(endDate);

			var removeOverride = new ExtendedLabel
			{
				VerticalOptions = LayoutOptions.Start
			};
			removeOverride.SetBinding(Label.TextProperty, Localized("STR_REMOVE_OVERRIDE"));
			removeOverride.SetDynamicResource(Label.TextColorProperty, "ErrorColor");
			removeOverride.SetBinding(VisualElement.IsVisibleProperty, new Binding("CanRemoveOverride"));
			removeOverride.SetBinding(TapGesture.CommandProperty, new Binding("RemoveOverrideCommand"));
			layout.Children.Add(removeOverride);

			Content = layout;
		}

		private static Label CreateSectionLabel(string textKey, Thickness margin)
		{
			var label = new Label
			{
				Margin = margin,
				VerticalOptions = LayoutOptions.Start
			};
			label.SetBinding(Label.TextProperty, Localized(textKey));
			// A dynamic resource, so the colour follows later changes to that resource, such as a
			// theme switch.
			label.SetDynamicResource(Label.TextColorProperty, "ForegroundDisabledColor");
			return label;
		}

		/// <summary>
		/// Builds one of a pair of option rows that share a single boolean path. The pair passes
		/// null and the NotConverter, so exactly one row shows selected for any value of the flag.
		/// </summary>
		private static SelectableDataCell CreateOptionCell(string commandPath, string textKey, string selectedPath, IValueConverter converter)
		{
			var cell = new SelectableDataCell
			{
				ControlTemplate = SeparatorTemplate(),
				StyleClass = new List<string> { "RowSize" }
			};
			cell.SetBinding(SelectableDataCell.CommandProperty, new Binding(commandPath));
			cell.SetBinding(SelectableDataCell.TextProperty, Localized(textKey));
			cell.SetDynamicResource(SelectableDataCell.TextColorProperty, "ForegroundColor");
			cell.SetBinding(SelectableDataCell.IsSelectedProperty, new Binding(selectedPath, converter: converter));
			cell.SetValue(SelectableDataCell.IsMultiSelectableProperty, false);
			return cell;
		}

		private static ControlTemplate SeparatorTemplate()
		{
			// The resources indexer throws when the key is missing, so the app resources must
			// define this template before any page is built.
			return (ControlTemplate)Application.Current.Resources["SeparatorControlTemplate"];
		}

		private static BindingBase Localized(string key)
		{
			// Held as the generic interface so ProvideValue returns a BindingBase without a cast.
			IMarkupExtension<BindingBase> extension = new ResourceExtension { Source = key };
			// No service provider is passed, so the extension gets only the key.
			return extension.ProvideValue(null);
		}
	}
}
