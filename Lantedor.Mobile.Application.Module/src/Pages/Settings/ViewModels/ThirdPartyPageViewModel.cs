using System.Net;
using System.Reflection;
using System.Text;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Resources;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// Lists the third-party components the running app is made with: every loaded library that is
/// neither the product's own nor part of the .NET runtime, with its version.
/// </summary>
public sealed class ThirdPartyPageViewModel : PageViewModelBase
{
    private static readonly string[] ExcludedPrefixes = { "Lantedor.", "System", "mscorlib", "netstandard", "Microsoft.CSharp", "Microsoft.VisualBasic", "Microsoft.Win32" };

    public ThirdPartyPageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
        Title = ResourcesProvider.GetString("STR_THIRD_PARTY");
        HtmlText = new HtmlWebViewSource { Html = BuildThirdPartyNotice(AppDomain.CurrentDomain.GetAssemblies()) };
    }

    /// <summary>
    /// The notice shown in the page's web view.
    /// </summary>
    public HtmlWebViewSource HtmlText { get; }

    internal static string BuildThirdPartyNotice(IEnumerable<Assembly> assemblies)
    {
        var components = assemblies
            .Where(assembly => !assembly.IsDynamic)
            .Select(assembly => assembly.GetName())
            .Where(name => !string.IsNullOrEmpty(name.Name) && !ExcludedPrefixes.Any(prefix => name.Name.StartsWith(prefix, StringComparison.Ordinal)))
            .GroupBy(name => name.Name)
            .Select(group => group.First())
            .OrderBy(name => name.Name, StringComparer.OrdinalIgnoreCase);

        var html = new StringBuilder("<html><body><ul>");
        foreach (var component in components)
        {
            html.Append("<li>").Append(WebUtility.HtmlEncode(component.Name)).Append(' ').Append(component.Version).Append("</li>");
        }

        return html.Append("</ul></body></html>").ToString();
    }
}
