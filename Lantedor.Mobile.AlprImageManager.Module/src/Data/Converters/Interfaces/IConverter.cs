namespace Lantedor.Mobile.AlprImageManager.Data.Converters.Interfaces;

/// <summary>
/// Represents a converter responsible for transforming data between model and domain representations.
/// </summary>
/// <typeparam name="TData">
/// The type of the data object, typically used for API communication or external serialization.
/// </typeparam>
/// <typeparam name="TModel">
/// The type of the model object, representing the in-memory domain model used within the application.
/// </typeparam>
public interface IConverter<TData, TModel>
{
    /// <summary>
    /// Converts a data object of type <typeparamref name="TData"/> into a model object of type <typeparamref name="TModel"/>.
    /// </summary>
    /// <param name="data">The data object to convert.</param>
    /// <returns>The corresponding model object.</returns>
    TModel FromData(TData data);

    /// <summary>
    /// Converts a model object of type <typeparamref name="TModel"/> into a data object of type <typeparamref name="TData"/>.
    /// </summary>
    /// <param name="model">The model object to convert.</param>
    /// <returns>The corresponding data object.</returns>
    TData ToData(TModel model);
}
