/*
 * Mailbox of notification envelopes with a settable unread count. Events signal emptying, envelope
 * changes and unread-count changes, and insertion returns a list of envelopes.
 */
using Lantedor.Mobile.Interfaces.Envelopes;

namespace Lantedor.Mobile.Interfaces.Services;

public interface IMailboxService
{
    event EventHandler Emptied;
    event EventHandler EnvelopesChanged;
    event EventHandler<uint> UnreadCountChanged;

    uint UnreadCount { get; set; }

    ICollection<INotificationEnvelope> GetEnvelopes();

    Task RefreshMailboxAsync();

    Task EmptyAsync();

    Task DestroyAsync(INotificationEnvelope envelope);

    Task<IList<INotificationEnvelope>> InsertEnvelopesAsync(List<INotificationEnvelope> envelopes);
}
