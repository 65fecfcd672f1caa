namespace Lantedor.Workspace.Data;

/// <summary>
/// A named setting with its default value, as the developer settings list shows it.
/// </summary>
public class Setting
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Setting"/> class.
    /// </summary>
    public Setting(string name, object defaultValue)
    {
        Name = name;
        DefaultValueAsObject = defaultValue;
        ValueType = defaultValue?.GetType() ?? typeof(object);
    }

    /// <summary>
    /// Initializes a new instance with a declared value type.
    /// </summary>
    protected Setting(string name, object defaultValue, Type valueType)
    {
        Name = name;
        DefaultValueAsObject = defaultValue;
        ValueType = valueType;
    }

    /// <summary>Gets the name.</summary>
    public string Name { get; }

    /// <summary>Gets the type of the value.</summary>
    public Type ValueType { get; }

    /// <summary>Gets the default value.</summary>
    public object DefaultValueAsObject { get; }
}

/// <summary>
/// A setting whose value is of type <typeparamref name="T"/>.
/// </summary>
public class Setting<T> : Setting
{
    /// <summary>
    /// Initializes a new instance of the <see cref="Setting{T}"/> class.
    /// </summary>
    public Setting(string name, T defaultValue)
        : base(name, defaultValue, typeof(T))
    {
        DefaultValue = defaultValue;
    }

    /// <summary>Gets the value the setting has when nothing sets it.</summary>
    public T DefaultValue { get; }
}
