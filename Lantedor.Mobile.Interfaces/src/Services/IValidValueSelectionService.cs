/*
 * Covariant contract that runs a selection and passes the confirmed value, or values, to a
 * callback.
 */
namespace Lantedor.Mobile.Interfaces.Services;

public interface IValidValueSelectionService<out T>
{
    Task RunWithResult(Action<T> onSelectionConfirmed);
    Task RunWithEnumerableResult(Action<IEnumerable<T>> onSelectionConfirmed);
}
