/*
 * Address book tab item that passes contact selection to a registered delegate and exposes its
 * view model.
 */
using System;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Sipelia.Data.Models.Interfaces
{
    public interface IAddressBookPageTabbedItemModel : ITabItemSource
    {
        void SetContactSelectionAction(Action<ContactModel> onContactSelectedDelegate);
        void ClearContactSelection();

        /// <summary>
        /// Internal interface member, so only code in this assembly can reach the view model.
        /// </summary>
        internal IViewModel ViewModel { get; }
    }
}
