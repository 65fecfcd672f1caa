/*
 * Label subclass with no members of its own; it only provides a distinct type.
 */
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Components;

public class ExtendedLabel : Label
{
}
