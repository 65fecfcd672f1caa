using Lantedor.Mobile.Application.Pages.Login.ViewModels;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Application.Pages.Login.Views
{
    public partial class ServerPage : PopupPage
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerPage"/> class.
        /// </summary>
        public ServerPage()
        {
            // Loads the XAML layout. This constructor sets no binding context, so the bindings
            // rely on what the markup attaches.
            InitializeComponent();
        }

    }
}
