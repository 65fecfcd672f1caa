/*
 * Raises ItemSelected with the chosen item and can clear the selection.
 */
using System;

namespace Lantedor.Mobile.Sipelia.Pages.ViewModels.Interfaces
{
    public interface INotifyItemSelected
    {
        event EventHandler<object> ItemSelected;

        void ClearSelection();
    }
}
