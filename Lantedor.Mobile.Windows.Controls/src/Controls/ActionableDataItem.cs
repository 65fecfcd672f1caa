/*
 * A bindable list entry that pairs a display name with an optional icon string and a command to
 * run. Name and Icon are stored through the base class's SetProperty helper, while Command is a
 * plain auto-property that does not go through it.
 */
using System.Windows.Input;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Windows.Controls.Controls
{
    public sealed class ActionableDataItem : Bindable
    {
        private string _name;

        public string Name
        {
            get => _name;
            set => this.SetProperty(ref _name, value);
        }

        private string _icon = null;

        public string Icon
        {
            get => _icon;
            set => this.SetProperty(ref _icon, value);
        }

        public ICommand Command { get; set; }

        public ActionableDataItem(string name)
        {
            this.Name = name;
        }
    }
}
