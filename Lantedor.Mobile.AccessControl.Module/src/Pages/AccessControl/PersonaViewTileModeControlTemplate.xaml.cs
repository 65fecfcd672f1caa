/*
 * Code-behind for a XAML ControlTemplate; its constructor calls InitializeComponent to load the
 * template's markup.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Lantedor.Resources;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public partial class PersonaViewTileModeControlTemplate : ControlTemplate
{
    public PersonaViewTileModeControlTemplate()
    {
        InitializeComponent();
    }
}
