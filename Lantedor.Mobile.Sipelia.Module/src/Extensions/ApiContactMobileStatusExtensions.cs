using Lantedor.Mobile.Sipelia.Data.Domain;
using Lantedor.Workspace.Calls;

namespace Lantedor.Mobile.Sipelia.Extensions;

public static class ApiContactMobileStatusExtensions
{
    /// <summary>
    /// Converts an <see cref="ExternalContactMobileStatus"/> to its corresponding <see cref="ContactMobileStatus"/>.
    /// </summary>
    /// <param name="apiContactMobileStatus">The API contact mobile status to convert.</param>
    /// <returns>The corresponding <see cref="ContactMobileStatus"/> or null if the status is not supported.</returns>
    public static ContactMobileStatus? ConvertToContactMobileStatus(this ExternalContactMobileStatus apiContactMobileStatus)
    {
        return apiContactMobileStatus switch
        {
            ExternalContactMobileStatus.Available => ContactMobileStatus.Available,
            ExternalContactMobileStatus.Away => ContactMobileStatus.Away,
            ExternalContactMobileStatus.Offline => ContactMobileStatus.Offline,
            ExternalContactMobileStatus.NoStatus => ContactMobileStatus.NoStatus,
            _ => default
        };
    }
}
