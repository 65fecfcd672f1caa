/*
 * Lets a view model be given a callback for contact selection and clear its current selection.
 */
using Lantedor.Mobile.Sipelia.Data.Models;
using System;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces
{
    public interface IContactSelectionActionDelegate
    {
        void SetContactSelectionAction(Action<ContactModel> contactSelectionAction);
        void ClearSelection();
    }
}
