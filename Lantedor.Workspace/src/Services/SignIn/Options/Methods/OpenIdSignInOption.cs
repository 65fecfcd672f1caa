namespace Lantedor.Workspace.Services.SignIn.Options.Methods;

/// <summary>
/// Signing in to a directory through one of its OpenID providers.
/// </summary>
public sealed class OpenIdSignInOption
{
    public OpenIdSignInOption(string displayName, string providerId, DirectoryData directoryData)
    {
        DisplayName = displayName;
        ProviderId = providerId;
        DirectoryData = directoryData;
    }

    public string DisplayName { get; }

    public string ProviderId { get; }

    public DirectoryData DirectoryData { get; }

    public string Directory => DirectoryData?.Directory;
}
