using System.Resources;

using Microsoft.Maui.Controls;

using Lantedor.Mobile.Application.Pages.Settings.ViewModels;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Interfaces;
using Lantedor.Resources;
using ResourcesLanguage = Lantedor.Resources.Language;

namespace Lantedor.Mobile.Application.Pages.Settings.Views
{
    public partial class GeneralSettingsPage
        : ContentPage
    {
    }
}
