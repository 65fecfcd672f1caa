using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Serialized as the member name, so renaming a member breaks stored or received state spaces.
/// </summary>
[JsonConverter(typeof(StringEnumConverter))]
public enum StatefulDatumBehavior
{
  /// <summary>
  /// Datum will be removed. For instance a vehicle in a Park lot.
  /// </summary>
  Removed,

  /// <summary>
  /// Datum will be shown as it is.
  /// </summary>
  Visible,

  /// <summary>
  /// Datum is blinking then fade out. It will not be removed e.g.: found vehicle.
  /// </summary>
  Blinking,

  /// <summary>
  /// Datum will fade out to 25% opacity and remain there e.g.: lost vehicle.
  /// </summary>
  Opacity25,

  /// <summary>
  /// Datum will fade out to 50% opacity and remain there e.g.: returned vehicle.
  /// </summary>
  Opacity50,

  /// <summary>
  /// Datum will fade out to 75% opacity and remain there e.g.: needs help vehicle.
  /// </summary>
  Opacity75
}
