namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// The directory a sign-in goes to.
/// </summary>
public sealed class DirectoryData
{
    public DirectoryData(string directory)
    {
        Directory = directory;
    }

    public string Directory { get; }
}
