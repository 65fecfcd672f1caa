/*
 * Sets whether entities are only browsed, or selected one at a time or several at once.
 */
namespace Lantedor.Mobile.Windows.Controls.EntityBrowser;

public enum SelectionModeEnum
{
    Browse,
    SingleSelection,
    MultiSelection
}
