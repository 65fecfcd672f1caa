/*
 * Adds no members; a separate TemplatedView type that other code can target.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Components
{
    public class ExtendedTemplatedView : TemplatedView
    {
    }
}
