/*
 * Navigates away from the call and reports the outcome as an INavigationResult.
 */
using Lantedor.Mobile.Core.Services;

using System.Threading.Tasks;

namespace Lantedor.Mobile.Sipelia.Services.Calls.Interfaces;

public interface INavigateOutOfCallService
{
    Task<INavigationResult> NavigateOutOfCallAsync();
}
