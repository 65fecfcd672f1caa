namespace Lantedor.Mobile.Core.Services.ValueProviderOverriders
{
    /// <summary>
    /// Holds values a developer set to replace those a service provides, by value type and name.
    /// </summary>
    public interface IValueProviderOverrider
    {
        /// <summary>
        /// Gets the value overriding <paramref name="key"/> of <paramref name="valueType"/>; false
        /// when it is not overridden.
        /// </summary>
        bool TryGetOverridenValue(Type valueType, string key, out object value);

        /// <summary>
        /// Overrides <paramref name="key"/> of <paramref name="valueType"/> with
        /// <paramref name="value"/>.
        /// </summary>
        void OverrideValueFor(Type valueType, string key, object value);

        /// <summary>
        /// Removes every override.
        /// </summary>
        void ClearOverridenValues();
    }

    /// <summary>
    /// The <see cref="IValueProviderOverrider"/> of the service <typeparamref name="TService"/>.
    /// </summary>
    public interface IValueProviderOverrider<TService> : IValueProviderOverrider
    {
    }
}
