/*
 * Adds no members; a separate StackLayout type that other code can target.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Components
{
    public class ExtendedStackLayout : StackLayout
    {
    }
}
