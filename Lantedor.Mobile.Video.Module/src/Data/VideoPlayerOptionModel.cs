/*
 * Bindable model for one extra video player option: a name, an icon, a command and two flags. Each
 * is stored in a backing field and set through the inherited SetProperty.
 */
using System.Windows.Input;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Video.Interfaces.ViewModels;

namespace Lantedor.Mobile.Video.Data
{
    public class VideoPlayerOptionModel : Bindable, IVideoPlayerExtraOptions
    {
        #region Public Properties

        /// <summary>
        /// Virtual so a subclass can replace how the name is read or stored.
        /// </summary>
        public virtual string? Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        public string? Icon
        {
            get => _icon;
            set => SetProperty(ref _icon, value);
        }

        /// <summary>
        /// Both flags start false until they are set.
        /// </summary>
        public bool ShowAsControl
        {
            get => _showAsControl;
            set => SetProperty(ref _showAsControl, value);
        }

        public bool CanUse
        {
            get => _canUse;
            set => SetProperty(ref _canUse, value);
        }

        public ICommand? Command
        {
            get => _command;
            set => SetProperty(ref _command, value);
        }

        #endregion

        #region Private Fields

        private string? _name;
        private string? _icon;
        private bool _showAsControl;
        private bool _canUse;
        private ICommand? _command;

        #endregion
    }
}
