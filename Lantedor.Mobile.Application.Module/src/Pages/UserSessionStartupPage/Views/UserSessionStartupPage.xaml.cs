/*
 * Code-behind for the page's markup: the constructor only calls InitializeComponent, which builds
 * the controls declared in the XAML half of this partial class.
 */
using System.Diagnostics.CodeAnalysis;

namespace Lantedor.Mobile.Application.Pages.UserSessionStartupPage.Views;

[SuppressMessage("NDepend", "ND1305:OptimizeNamespaceName", Justification = "The navigation will be between Page class names, not with their namespace name.")]
[SuppressMessage("NDepend", "ND1308:AvoidNamespaceNameConflictsWithPublicTypeName", Justification = "The navigation will be between Page class names, not with their namespace name.")]
public partial class UserSessionStartupPage
{
    public UserSessionStartupPage()
    {
        InitializeComponent();
    }
}
