namespace Lantedor.Mobile.Interfaces.Services.Role;
public interface IRoleInformationService
{
    /// <summary>
    ///  Event raised when the role information has changed (eg, user logged in, logout, Directory or SDK target version changed, etc) 
    /// </summary>
    public event EventHandler InformationChanged;

    /// <summary>
    ///  Associated Security Center <see cref="Directory"/>
    /// </summary>
    public string Directory { get; }

    /// <summary>
    ///  Associated Security Center Directory <see cref="SystemId"/>
    /// </summary>
    public string SystemId { get; }

    /// <summary>
    ///  Associated Security Center version <see cref="Version"/>
    /// </summary>
    public Version SecurityCenterVersion { get; }

    /// <summary>
    ///  Associated REST version <see cref="Version"/>
    /// </summary>
    public Version RestVersion { get; }
}
