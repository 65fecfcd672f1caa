namespace Lantedor.Workspace.Services;

/// <summary>
/// Values the screens keep for as long as the application runs (filters, last choices).
/// </summary>
public interface ISessionData
{
    /// <summary>
    /// Gets the value kept under <paramref name="id"/>, or <paramref name="defaultValue"/> when
    /// none of that type is kept.
    /// </summary>
    T Load<T>(Guid id, T defaultValue = default);

    /// <summary>
    /// Keeps <paramref name="value"/> under <paramref name="id"/>; tells whether a previous value
    /// was replaced.
    /// </summary>
    bool Save<T>(Guid id, T value);
}
