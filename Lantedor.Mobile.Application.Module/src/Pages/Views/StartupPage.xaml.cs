/*
 * Builds a MAUI content page whose layout comes from its paired XAML markup.
 */
using Lantedor.Mobile.Application.Pages.ViewModels;
using Microsoft.Maui.Controls;
using System.CodeDom.Compiler;

namespace Lantedor.Mobile.Application.Pages.Views;

public partial class StartupPage : ContentPage
{
    public StartupPage()
    {
        InitializeComponent();
    }
}
