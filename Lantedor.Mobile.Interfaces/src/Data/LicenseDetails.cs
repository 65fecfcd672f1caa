using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Exposes license values read by field name from an IFieldObject each time a property is read,
/// with nothing cached.
/// </summary>
public class LicenseDetails
{
    private IFieldObject _fieldObject;

    /// <summary>
    /// When the field object is null, the null-conditional result is null, so comparing it to true
    /// yields false.
    /// </summary>
    public bool AccessControlEnabled => _fieldObject?.GetField<bool>("SynergisFeaturesEnabled") == true;

    public bool AutoVuEnabled => _fieldObject?.GetField<bool>("AutoVuFeaturesEnabled") == true;

    /// <summary>
    /// Enabled only when the count is above zero; a null field object counts as 0.
    /// </summary>
    public bool MissionControlEnabled => (_fieldObject?.GetField<int>("NumberOfIncidentManagers") ?? 0) > 0;

    /// <summary>
    /// The string properties return null when the field object is null.
    /// </summary>
    public string MobileGpnsActivationToken => _fieldObject?.GetField("MobileGpnsActivationToken");

    public string PackageName => _fieldObject?.GetField("szPackageName");

    public bool PlanManagerBasic => _fieldObject?.GetField<bool>("PlanManagerBasic") == true;

    public string SystemId => _fieldObject?.GetField("szSystemID");

    public int Version => _fieldObject?.GetField<int>("Version") ?? 0;

    public bool VideoEnabled => _fieldObject?.GetField<bool>("OmnicastFeaturesEnabled") == true;

    public LicenseDetails(IFieldObject fieldObject)
    {
        _fieldObject = fieldObject;
    }
}
