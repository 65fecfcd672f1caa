/*
 * Contract for a disposable queue that takes sync or async work and returns one task per item.
 */
using System;
using System.Threading.Tasks;

namespace Lantedor.Client.DataFlow;

public interface IFIFOQueue: IDisposable
{
    Task<T> Enqueue<T>(Func<Task<T>> functionWithTaskResult);
    Task<T> Enqueue<T>(Func<T> functionWithResult);
    Task Enqueue(Func<Task> functionWithTask);
    Task Enqueue(Action actionToExecute);
}
