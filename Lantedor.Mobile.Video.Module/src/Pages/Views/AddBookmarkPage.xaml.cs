/*
 * Builds the page by loading its XAML-declared layout in the constructor.
 */
using Lantedor.Mobile.Core;

namespace Lantedor.Mobile.Video.Pages.Views;

public partial class AddBookmarkPage
{
    public AddBookmarkPage()
    {
        InitializeComponent();
    }
}
