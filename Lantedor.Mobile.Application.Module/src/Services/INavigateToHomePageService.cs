/*
 * Navigates asynchronously to the home page, cancellable by token, and is disposable.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Application.Services;

public interface INavigateToHomePageService : IDisposable
{
    Task NavigateToHomePageAsync(CancellationToken cancellationToken);
}
