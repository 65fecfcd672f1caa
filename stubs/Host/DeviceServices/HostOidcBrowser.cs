// Stands in for the phone and MAUI's Android platform: the browser tab an OpenID sign-in runs in.
using Lantedor.Mobile.Core.OpenID;

namespace Lantedor.Host.DeviceServices;

/// <summary>
/// Prints the sign-in address to open in a browser, then asks (as a prompt on the screen) for the
/// address the browser ends on; an address starting with the end URL completes the sign-in. A web
/// address given instead is opened here, and so is the sign-in address with the values of its
/// page's form given instead ("username=...&password=..."): a redirect to the end URL completes
/// the sign-in, a page it stays on is shown.
/// </summary>
public sealed class HostOidcBrowser : IOidcBrowser
{
    private readonly ConsoleDialogs _dialogs;
    private readonly TextWriter _output;

    public HostOidcBrowser(ConsoleDialogs dialogs, TextWriter output)
    {
        _dialogs = dialogs;
        _output = output;
    }

    public async Task<OidcBrowserResult> InvokeAsync(OidcBrowserOptions options, CancellationToken cancellationToken = default)
    {
        _output.WriteLine($"[browser] {options.StartUrl}");
        ConsoleDialogs.Dialog dialog = null;
        void Capture(ConsoleDialogs.Dialog opened) => dialog ??= opened;
        _dialogs.Opened += Capture;
        var prompt = _dialogs.ShowPrompt(null, new Microsoft.Maui.Controls.Internals.PromptArguments(
            "Browser",
            $"Open the address above in a browser and sign in; then give the address it ends on (it starts with {options.EndUrl}), or a web address to open here, or the sign-in page's values (username=...&password=...).",
            "OK", "Cancel", options.EndUrl, -1, Keyboard.Url, string.Empty));
        _dialogs.Opened -= Capture;

        string address;
        using (cancellationToken.Register(() => dialog?.Answer(null)))
        {
            address = await prompt;
        }

        if (string.IsNullOrWhiteSpace(address))
        {
            return new OidcBrowserResult { ResultType = OidcBrowserResultType.UserCancel };
        }

        address = address.Trim();
        if (HostWebPages.IsFormValues(address))
        {
            address = HostWebPages.Fill(options.StartUrl, address);
        }

        if (HostWebPages.IsWebAddress(address))
        {
            var (ended, page) = await HostWebPages.OpenAsync(address, opened => opened.StartsWith(options.EndUrl ?? string.Empty, StringComparison.OrdinalIgnoreCase), cancellationToken);
            if (ended == null)
            {
                _output.WriteLine($"[browser] {page}");
                return new OidcBrowserResult { ResultType = OidcBrowserResultType.UserDefined_Error, Error = page };
            }

            address = ended;
        }

        if (!string.IsNullOrEmpty(options.EndUrl) && !address.StartsWith(options.EndUrl, StringComparison.OrdinalIgnoreCase))
        {
            return new OidcBrowserResult { ResultType = OidcBrowserResultType.UserDefined_Error, Error = $"The browser did not end on {options.EndUrl}." };
        }

        return new OidcBrowserResult { ResultType = OidcBrowserResultType.Success, Response = address };
    }
}
