/*
 * Builds, asynchronously, the list of notification envelopes for a notification raised by a given
 * source entity.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Client.Model.Notifications;
using Lantedor.Mobile.Interfaces.Envelopes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Application.Services;

public interface IEnvelopeBuilderService
{
    Task<IList<INotificationEnvelope>> CreateEnvelopesAsync(IEntity sourceEntity, Notification notification);
}
