namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the properties and behavior for a value selection.
/// </summary>
public interface IValueSelection
{
  /// <summary>
  /// The value selection payload
  /// </summary>
  object Payload { get; }

  /// <summary>
  /// Gets a value indicating whether the value selection can be selected based on the execution delegate
  /// </summary>
  bool IsSelectable { get; }

  /// <summary>
  /// Gets the  display name of the value selection
  /// </summary>
  string DisplayName { get; }

  /// <summary>
  /// The execution delegate. Executed to evaluate if the value selection can be selected
  /// </summary>
  Func<IValueSelection, bool> CanExecuteSelectDelegate { get; set; }

  /// <summary>
  /// The delegate called when the selection is successfully executed
  /// </summary>
  Action OnSelected { get; set; }

  /// <summary>
  /// The delegate called when the selection will be executed, but before the action is performed
  /// </summary>
  Action<IValueSelection> OnWillBeSelected { get; set; }

  /// <summary>
  /// Gets or sets a value indicating whether the value selection is selected
  /// </summary>
  bool IsSelected { get; set; }

  /// <summary>
  /// The Icon source
  /// </summary>
  public string Icon { get; set; }
}
