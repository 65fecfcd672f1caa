using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.EntityBrowser.ViewModels;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.Views;

/// <summary>
/// Entity browser view.
/// </summary>
[AttachedViewModel(typeof(EntityBrowserCtlViewModel))]
public partial class EntityBrowserCtl : ExtendedContentView
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EntityBrowserCtl"/> class.
    /// </summary>
    public EntityBrowserCtl()
    {
        // Loads the XAML markup, which also applies ViewModelHelper.AutowireViewModel, so named
        // elements, resources and bindings exist only after this call.
        InitializeComponent();
    }
}
