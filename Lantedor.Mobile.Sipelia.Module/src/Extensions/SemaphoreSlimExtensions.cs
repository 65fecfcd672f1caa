/*
 * Runs a synchronous action while holding one semaphore slot, releasing the slot in a finally
 * block even when the action throws.
 */
namespace Lantedor.Mobile.Sipelia.Extensions;

public static class SemaphoreSlimExtensions
{
    public static async Task RunSafe(this SemaphoreSlim semaphore, Action operation)
    {
        try
        {
            await semaphore.WaitAsync();
            operation();
        }
        finally
        {
            semaphore.Release();
        }
    }
}
