namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the behavior for a filter data object that can be compared and copied from another filter data object.
/// </summary>
/// <typeparam name="T">The type of the filter data object.</typeparam>
public interface IFilterData<T> : IEquatable<T> where T : IFilterData<T>
{
  /// <summary>
  /// Copies the values from the specified filter data object.
  /// </summary>
  /// <param name="filterData">The filter data object to copy from.</param>
  void CopyFrom(T filterData);
}
