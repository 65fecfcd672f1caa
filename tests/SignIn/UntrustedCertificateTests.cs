using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Application.Services;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Services.SignIn.Data;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Logging.Abstractions;
using NavigationType = Lantedor.Mobile.Core.Services.NavigationType;

namespace Lantedor.Tests.SignIn;

/// <summary>
/// A server over HTTPS with a self-signed certificate: trusted the first time it is seen; when the
/// certificate then changes, the user signing in is asked, and only an accepted one signs in.
/// </summary>
public sealed class UntrustedCertificateTests : IDisposable
{
    /// <summary>
    /// Unique per test instance, and xUnit builds a new instance for each test case, so the two
    /// theory cases never share settings or certificate files.
    /// </summary>
    private readonly string _directory = Path.Combine(Path.GetTempPath(), "lantedor-certificates-" + Guid.NewGuid().ToString("N"));

    public UntrustedCertificateTests() => Directory.CreateDirectory(_directory);

    public void Dispose() => Directory.Delete(_directory, true);

    /// <summary>The user on the untrusted server page: counts the times it opens and answers.</summary>
    private sealed class UntrustedServerUser(bool proceed) : INavigationService
    {
        /// <summary>
        /// Raised on every page open; the test expects 0 after the first sign-in and 1 after the
        /// second.
        /// </summary>
        public int Asked;

        public bool IsNavigating => false;

        public Task<INavigationResult<T>> NavigateAsyncWithResult<T>(string name, TaskCompletionNavigationParameters<T> parameters, bool? useModalNavigation = null)
        {
            Assert.Equal(Lantedor.Mobile.Application.Pages.Pages.UntrustedServer.Id, name);
            Asked++;
            // The answer is boxed and cast to T, so this works only when the page's result type is
            // bool.
            return Task.FromResult<INavigationResult<T>>(new Shown<T>((T)(object)proceed));
        }

        /// <summary>
        /// Any other navigation means the flow went to some other page, so it throws with that
        /// page's name.
        /// </summary>
        public Task<INavigationResult> NavigateAsync(string name, NavigationParameters parameters = null, bool? useModalNavigation = null, bool animated = true,
            NavigationType type = NavigationType.Relative, bool isPushModal = false, bool shouldUseModal = false, bool fullscreen = false, bool closeAllModals = false,
            bool forwardResult = true, bool addToNavigationStack = true) => throw new NotSupportedException(name);

        public Task<INavigationResult> GoBackAsync(bool? useModalNavigation = null, bool animated = true, bool animate = true, bool isSafe = false,
            bool activateFallbackPage = false) => throw new NotSupportedException();

        public Task<INavigationResult> CloseAllModalAsync() => throw new NotSupportedException();
    }

    private sealed record Shown<T>(T Result) : INavigationResult<T>
    {
        public bool Success => true;

        public Exception Exception => null;
    }

    private async Task<(WebApplication Server, string Thumbprint)> StartOverHttpsAsync(string name)
    {
        // The certificate is valid from a day ago to thirty days ahead, so a small clock
        // difference cannot make it not yet valid.
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30));
        var path = Path.Combine(_directory, name + ".pfx");
        // The PFX is protected with the password pw, which the server gets through its Kestrel
        // settings to load the certificate.
        await File.WriteAllBytesAsync(path, certificate.Export(X509ContentType.Pfx, "pw"));
        var server = global::SecurityCenter.Program.Build(["--urls", "https://127.0.0.1:0", "--Kestrel:Certificates:Default:Path=" + path,
            "--Kestrel:Certificates:Default:Password=pw", "--Logging:LogLevel:Default=Warning"]);
        await server.StartAsync();
        // The thumbprint is read while the certificate is still alive; the using disposes it only
        // after the return value is built.
        return (server, certificate.Thumbprint);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public async Task A_changed_self_signed_certificate_signs_in_only_once_the_user_accepts_it(bool accept)
    {
        var (first, firstThumbprint) = await StartOverHttpsAsync("first");
        var (second, secondThumbprint) = await StartOverHttpsAsync("second");
        var storage = new PersistentStorageService(_directory);
        var settings = new ApplicationPersistentSettings(storage, new SerializationService(), null, null, null);
        var user = new UntrustedServerUser(accept);
        var session = new SignInSession(certificates: client => new CertificateValidationContextService(new CertificateValidatorService(client,
            DispatchProxy.Create<IPageDialogService, SessionJobsTests.Phone>(), user, new LogonPersistentSettings(storage), settings,
            DispatchProxy.Create<IDeviceInfoService, SessionJobsTests.Phone>(), NullLogger<CertificateValidatorService>.Instance)));
        try
        {
            Assert.True((await session.Flow.SignInAsync(new SignInData.BasicSignInData(first.Urls.First(), "admin", "pass"), null)).Succeeded);
            Assert.Equal(0, user.Asked);
            // Settings are keyed by host without port, so the second server's check finds this
            // entry.
            Assert.Equal(firstThumbprint, settings.ServerConnectionInfo["127.0.0.1"].CertificateThumbprint);
            await session.Client.SignOutAsync(Lantedor.Mobile.Interfaces.Enums.SignOutMethod.SilentlyDisconnect);

            // The same host now shows another self-signed certificate.
            var result = await session.Flow.SignInAsync(new SignInData.BasicSignInData(second.Urls.First(), "admin", "pass"), null);
            Assert.Equal(1, user.Asked);
            Assert.Equal(accept, result.Succeeded);
            // Refusing keeps the first thumbprint; accepting replaces it with the second.
            Assert.Equal(accept ? secondThumbprint : firstThumbprint, settings.ServerConnectionInfo["127.0.0.1"].CertificateThumbprint);
            await session.Client.SignOutAsync(Lantedor.Mobile.Interfaces.Enums.SignOutMethod.SilentlyDisconnect);
        }
        finally
        {
            // Each stop is given at most a second before its token cancels and open connections
            // are cut.
            await first.StopAsync(new CancellationTokenSource(TimeSpan.FromSeconds(1)).Token);
            await second.StopAsync(new CancellationTokenSource(TimeSpan.FromSeconds(1)).Token);
        }
    }
}
