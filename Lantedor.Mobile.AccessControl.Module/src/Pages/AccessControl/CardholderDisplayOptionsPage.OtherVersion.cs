/*
 * Builds the cardholder display options panel in code. It stacks two viewing-mode buttons, three
 * access-status switches, four sorting buttons and a reset button, in that order. Every control
 * binds by path into DisplayOptionsData on the binding context the layout inherits: the buttons
 * run view-model commands, and the switches edit the filter flags directly. Each option button
 * turns bold through a data trigger when the bound current value equals its own option, so the
 * highlighted choice follows the data however it changes.
 */
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.AccessControl.Services;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Windows.Controls;
using Microsoft.Maui.Controls;

#nullable enable
namespace Lantedor.Mobile.AccessControl.Pages.AccessControl
{
    public sealed partial class CardholderDisplayOptionsPage : VerticalStackLayout
    {
        /// <summary>
        /// Paths are relative to the inherited binding context, and the filter path gets a flag
        /// name appended for each switch, e.g.
        /// "DisplayOptionsData.CardholderAccessStatusFilter.ShowActive".
        /// </summary>
        private const string CollectionViewingModePath = "DisplayOptionsData.CollectionViewingMode";
        private const string CardholderSortingOptionsPath = "DisplayOptionsData.CardholderSortingOptions";
        private const string CardholderAccessStatusFilterPath = "DisplayOptionsData.CardholderAccessStatusFilter";

        public CardholderDisplayOptionsPage()
        {
            // The value path and the command are passed separately: the command changes the value,
            // and the trigger watching that value, not the click, decides which button is bold.
            Children.Add(CreateOptionButton(CollectionViewingModePath, CollectionViewingMode.ListView,
                nameof(CardholderDisplayOptionsPageViewModel.ChooseListViewCommand)));
            Children.Add(CreateOptionButton(CollectionViewingModePath, CollectionViewingMode.TileView,
                nameof(CardholderDisplayOptionsPageViewModel.ChooseTileViewCommand)));

            // These switches bind two-way, so toggling one writes the flag straight back to the
            // filter object without any command.
            Children.Add(CreateFilterSwitch(CardholderAccessStatusFilterPath + ".ShowActive"));
            Children.Add(CreateFilterSwitch(CardholderAccessStatusFilterPath + ".ShowInactive"));
            Children.Add(CreateFilterSwitch(CardholderAccessStatusFilterPath + ".ShowExpired"));

            Children.Add(CreateOptionButton(CardholderSortingOptionsPath, CardholderSortingOptions.FirstNameAscending,
                nameof(CardholderDisplayOptionsPageViewModel.ChooseFirstNameAscendingCommand)));
            Children.Add(CreateOptionButton(CardholderSortingOptionsPath, CardholderSortingOptions.FirstNameDescending,
                nameof(CardholderDisplayOptionsPageViewModel.ChooseFirstNameDescendingCommand)));
            Children.Add(CreateOptionButton(CardholderSortingOptionsPath, CardholderSortingOptions.LastNameAscending,
                nameof(CardholderDisplayOptionsPageViewModel.ChooseLastNameAscendingCommand)));
            Children.Add(CreateOptionButton(CardholderSortingOptionsPath, CardholderSortingOptions.LastNameDescending,
                nameof(CardholderDisplayOptionsPageViewModel.ChooseLastNameDescendingCommand)));

            // The reset button carries only a command binding and no trigger, since it stands for
            // no selectable value.
            var resetButton = new Button();
            resetButton.SetBinding(Button.CommandProperty, nameof(CardholderDisplayOptionsPageViewModel.ResetDefaultCommand));
            Children.Add(resetButton);
        }

        private static Button CreateOptionButton(string selectedValuePath, object optionValue, string commandPath)
        {
            var button = new Button();
            button.SetBinding(Button.CommandProperty, commandPath);
            // The DataTrigger applies the bold setter while the value at selectedValuePath equals
            // optionValue and drops it otherwise, so within a group only the button matching the
            // current value is bold.
            button.Triggers.Add(new DataTrigger(typeof(Button))
            {
                Binding = new Binding(selectedValuePath),
                Value = optionValue,
                Setters = { new Setter { Property = Button.FontAttributesProperty, Value = FontAttributes.Bold } }
            });
            return button;
        }

        private static Switch CreateFilterSwitch(string path)
        {
            var filterSwitch = new Switch();
            filterSwitch.SetBinding(Switch.IsToggledProperty, new Binding(path, BindingMode.TwoWay));
            return filterSwitch;
        }
    }
}
