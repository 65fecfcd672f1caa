using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Resources;

namespace Lantedor.Mobile.Windows.Controls.Pages
{
    /// <summary>
    /// Navigation parameters whose task completes with the list of selected items.
    /// </summary>
    public sealed class ElementSelectionParameters: TaskCompletionNavigationParameters<List<object>>
    {
        // This event handler is responsible for filling the element list
        public ElementSelectionPageDelegateBase? ElementSelectionHandler { get; set; }
        // This is title that will be shown in the header of the element selection page
        public string NavigationBarName { get; set; } = ResourcesProvider.GetString("STR_ENTITIES", false);
        // This is the name of the multiselection command if this is empty then multiselection is disabled for this listing
        public string MultiselectCommandName { get; set; } = ResourcesProvider.GetString("STR_APPLY", false);
    }
}    
