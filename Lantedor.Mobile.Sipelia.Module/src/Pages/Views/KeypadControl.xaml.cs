/*
 * Code-behind whose only work is building the view from its XAML markup.
 */
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Sipelia.Pages.Views
{
  public partial class KeypadControl : ExtendedContentView
  {
    public KeypadControl()
    {
      InitializeComponent();
    }
  }
}
