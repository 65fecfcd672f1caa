/// <summary>
/// Contains information about datum with a state.
/// </summary>
/// <remarks>
/// Stateful datum allow DCs to update their state including making it disappear.
/// </remarks>
namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// State model for stateful datums. StateField names the datum field whose value is looked up in
/// StateSpace to choose a behavior.
/// </summary>
public interface IDatumStateModel
{
  /// <summary>
  /// The name of the datum field providing the current state.
  /// </summary>
  string StateField { get; }

  /// <summary>
  /// The duration after which a datum will disappear.
  /// </summary>
  TimeSpan Timeout { get; }

  /// <summary>
  /// Gets a mapping of datum state name to datum behavior information.
  /// </summary>
  IReadOnlyDictionary<string, StatefulDatumBehavior> StateSpace { get; }
}
