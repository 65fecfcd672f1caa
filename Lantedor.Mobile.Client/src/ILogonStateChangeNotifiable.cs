/*
 * Lets a component react once a logon operation finishes, receiving its state and optional
 * cancellation.
 */
using Lantedor.Sdk.Rest.Client.Client.Args;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Client
{
    public interface ILogonStateChangeNotifiable
    {
        Task AfterLogonOperationAsync(LogonState logonState, CancellationToken? token);
    }
}
