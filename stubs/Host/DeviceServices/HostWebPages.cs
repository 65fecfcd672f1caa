// Stands in for the phone and MAUI's Android platform: the browser tab and the web view loading a page.
using System.Net;
using System.Text.RegularExpressions;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Loads a page as a browser does, following its redirects; a redirect to an address the caller
/// stops at (the app's own scheme) is not loaded but given back.
/// </summary>
public static class HostWebPages
{
    private static readonly HttpClient Http = new(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });

    public static bool IsWebAddress(string address) =>
        address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || address.StartsWith("https://", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Tells whether what the user gave is the values of a page's form ("username=...&password=...")
    /// rather than an address.
    /// </summary>
    public static bool IsFormValues(string given) => !given.Contains("://") && given.Contains('=');

    /// <summary>The page's address with its form's values, as the form sends them.</summary>
    public static string Fill(string page, string values) => page + (page.Contains('?') ? "&" : "?") + values.TrimStart('?', '&');

    /// <summary>
    /// Gives the address a redirect ended on when <paramref name="stopAt"/> takes it, else null and
    /// the text of the page loaded (its status first).
    /// </summary>
    public static async Task<(string Ended, string Page)> OpenAsync(string address, Func<string, bool> stopAt, CancellationToken cancellationToken = default)
    {
        for (var redirects = 0; redirects < 10; redirects++)
        {
            using var response = await Http.GetAsync(address, cancellationToken).ConfigureAwait(false);
            if ((int)response.StatusCode is >= 300 and < 400 && response.Headers.Location is { } location)
            {
                address = location.IsAbsoluteUri ? location.AbsoluteUri : new Uri(new Uri(address), location).AbsoluteUri;
                if (stopAt(address))
                {
                    return (address, null);
                }

                continue;
            }

            var html = await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
            var text = WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(html, "<(head|script|style)[^>]*>.*?</\\1>|<[^>]+>", " ", RegexOptions.Singleline), "\\s+", " ")).Trim();
            return (null, $"{(int)response.StatusCode} {text}");
        }

        return (null, "too many redirects");
    }
}
