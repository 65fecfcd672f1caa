using Lantedor.Client.Enums;
using Lantedor.Mobile.UI;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.SecurityCenterMobile.Common.Navigation;

/// <summary>
/// Renderer to be used with <see cref="FlyoutNavigationPage"/>
/// </summary>
public sealed class FlyoutNavigationPageRendererImplementor : IDisposable
{
    /// <summary>
    /// The maximum <see cref="NavigationPage.Navigation"/> depth to be able to
    /// have a menu toggle button displayed.
    /// </summary>
    private const int MAX_DEPTH_TO_HAVE_MENU_BUTTON = 2;

    /// <summary>
    /// Cleared when a non-navigation element is set; _flyoutNavigationPage is not cleared, so the
    /// toggle can still act on an earlier page.
    /// </summary>
    private NavigationPage? _navigationPage;
    private FlyoutNavigationPage? _flyoutNavigationPage;

    /// <summary>
    /// Gets the value if the menu can be shown.
    /// </summary>
    public bool IsMenuButtonVisible { get; private set; }

    /// <summary>
    /// Creates a <see cref="FontImageSource"/> to be used for menu toggle.
    /// </summary>
    /// <returns>A <see cref="FontImageSource"/></returns>
    public static FontImageSource CreateFlyoutMenuImage()
    {
        return new FontImageSource()
        {
            FontFamily = "GenFont",
            Glyph = IconExtension.GetIcon(Icons.GenW_3Dot, true),
            Size = 24,
            Color = ThemeService.GetColor("Accent"),
        };
    }

    /// <summary>
    /// Called when the Element property is set to make sure it's a valid element for a FlyoutNavigationPage.
    /// </summary>
    /// <param name="element">The element being set.</param>
    public void SetElement(Element element)
    {
        if (element is NavigationPage navigationPage)
        {
            _navigationPage = navigationPage;

            if (_navigationPage is FlyoutNavigationPage flyoutNavigationPage)
            {
                _flyoutNavigationPage = flyoutNavigationPage;
            }
        }
        else
        {
            _navigationPage = null;
        }

        // Each new element starts with the menu button hidden until a push or pop sets it again.
        IsMenuButtonVisible = false;
    }

    /// <summary>
    /// Called when a page is being added to the page stack to determine if a back or flyout toggle
    /// button should be added to the navigation bar of the page.
    /// </summary>
    /// <param name="page">The page being affected.</param>
    public void SetFlyoutBackButton(Page page)
    {
        SetFlyoutBackButtonForDepth(page, MAX_DEPTH_TO_HAVE_MENU_BUTTON);
    }

    /// <summary>
    /// Toggle the menu button on the <see cref="BackNavigationButton"/> when <see cref="NavigationPage.PopAsync()"/> is called or the back button was pressed.
    /// </summary>
    public void SetFlyoutBackButtonForPopView()
    {
        // If The <see cref="BackNavigationButton"/> need to be changed when PopAsync is called, toggle the button on/off accordingly.
        // Otherwise, the toggle will occurs OnAppearing and Invoke the command before the BackButton is pressed.

        var pageUnderTop = GetPageUnderTop();
        // The depth allowance is one larger because the page being popped is still counted on the
        // stack. Example: depth 3 before the pop allows the button for the page at depth 2.
        SetFlyoutBackButtonForDepth(pageUnderTop, MAX_DEPTH_TO_HAVE_MENU_BUTTON + 1);
    }

    /// <summary>
    /// Toggle the menu button on the <see cref="BackNavigationButton"/> when <see cref="NavigationPage.PopToRootAsync()"/> is called or the back button was pressed.
    /// </summary>
    public void SetFlyoutBackButtonForRoot()
    {
        // int.MaxValue ignores depth entirely, so only the root page's navigation bar setting
        // decides.
        SetFlyoutBackButtonForDepth(_navigationPage?.RootPage, int.MaxValue);
    }

    /// <summary>
    /// Toggle the menu button on the <see cref="BackNavigationButton"/> to show/hide the flyout menu
    /// if <see cref="NavigationPage.Navigation"/> depth does not exceed MAX_DEPTH_TO_HAVE_MENU_BUTTON.
    /// </summary>
    /// <returns>Returns true is the <see cref="BackNavigationButton"/> is displayed and the call was executed.</returns>
    public bool ExecuteFlyoutToggle()
    {
        if (_flyoutNavigationPage is not null && DoesDepthAllowMenuButton(MAX_DEPTH_TO_HAVE_MENU_BUTTON))
        {
            _flyoutNavigationPage.IsPresented = !_flyoutNavigationPage.IsPresented;
            return true;
        }

        return false;
    }

    private void SetFlyoutBackButtonForDepth(Page? page, int depth)
    {
        // The button is shown only when the depth allows it and the page shows a navigation bar; a
        // null page hides it.
        IsMenuButtonVisible = DoesDepthAllowMenuButton(depth) && DoesPageAllowMenuButton(page);
    }

    private bool DoesDepthAllowMenuButton(int maximumDepthToAllow)
    {
        if (_navigationPage is null)
        {
            return false;
        }

        return ((INavigationPageController)_navigationPage).StackDepth <= maximumDepthToAllow;
    }

    private bool DoesPageAllowMenuButton(Page? page)
    {
        return page is not null && NavigationPage.GetHasNavigationBar(page);
    }

    private Page? GetPageUnderTop()
    {
        if (_navigationPage is null)
        {
            return null;
        }

        // Peek(1) is the page under the top. Below depth 2 there is none, so null hides the
        // button.
        return ((INavigationPageController)_navigationPage).StackDepth >= MAX_DEPTH_TO_HAVE_MENU_BUTTON ? _navigationPage.Peek(1) : null;
    }

    /// <inheritdoc cref="IDisposable.Dispose"/>>
    public void Dispose()
    {
        // Passing null takes the non-navigation branch, dropping the navigation page and hiding
        // the button.
        SetElement(null!);
    }
}
