using System.Collections.Concurrent;

namespace Lantedor.Workspace.Services;

/// <inheritdoc />
public sealed class SessionData : ISessionData
{
    private readonly ConcurrentDictionary<Guid, object> _values = new();

    /// <inheritdoc />
    public T Load<T>(Guid id, T defaultValue = default)
    {
        // A stored value of another type, or a stored null, gives defaultValue just as a missing
        // id does.
        return _values.TryGetValue(id, out var value) && value is T typed ? typed : defaultValue;
    }

    /// <inheritdoc />
    public bool Save<T>(Guid id, T value)
    {
        // True only when the id already held a value; the value is overwritten either way.
        var replaced = _values.ContainsKey(id);
        _values[id] = value;
        return replaced;
    }
}
