/*
 * Navigation parameters that carry a list of entity items, with a list of entity items as the
 * generic result.
 */
using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser
{
    public sealed class MultiSelectionParameters : TaskCompletionNavigationParameters<List<IEntityItem>>
    {
        public List<IEntityItem> Entities { get; set; }
    }
}
