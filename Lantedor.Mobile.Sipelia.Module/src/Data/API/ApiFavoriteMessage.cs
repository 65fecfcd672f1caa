namespace Lantedor.Mobile.Sipelia.Data.API;

/// <summary>
/// API Favorite Payload.
/// </summary>
/// <param name="Favorite">Flag indicating whether a contact is favorite.</param>
public record ApiFavoriteMessage(bool Favorite);
