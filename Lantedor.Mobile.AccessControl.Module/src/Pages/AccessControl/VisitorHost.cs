/*
 * Holds display data for a visitor's host: a name, a list of escort entities, a group flag and an
 * async command that takes a collection argument. Every setter goes through the Bindable base's
 * SetProperty instead of assigning the backing field directly.
 */
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Data;
using System.Collections;
using System.Collections.Generic;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl
{
    public sealed class VisitorHost : Bindable
    {
        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private IList<IEntityItem> _escorts;
        public IList<IEntityItem> Escorts
        {
            get => _escorts;
            set => SetProperty(ref _escorts, value);
        }

        /// <summary>
        /// No constructor creates this command, so it stays null until a caller assigns one.
        /// </summary>
        private IAsyncCommand<ICollection> _showEscortsCommand;
        public IAsyncCommand<ICollection> ShowEscortsCommand
        {
            get => _showEscortsCommand;
            set => SetProperty(ref _showEscortsCommand, value);
        }

        private bool _isGroup;
        public bool IsGroup
        {
            get => _isGroup;
            set => SetProperty(ref _isGroup, value);
        }
    }
}
