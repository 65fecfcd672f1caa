using System.ComponentModel;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the behavior for an element view that can be selected.
/// </summary>
public interface IElementView : INotifyPropertyChanged, IEquatable<IElementView>, IDisposable
{
  /// <summary>
  /// Gets or sets a value indicating whether the element view is multi-selectable.
  /// </summary>
  /// <value><c>true</c> if the element view is multi-selectable; otherwise, <c>false</c>.</value>
  bool IsMultiSelectable { get; set; }

  /// <summary>
  /// Gets or sets a value indicating whether the element view is selected.
  /// </summary>
  /// <value><c>true</c> if the element view is selected; otherwise, <c>false</c>.</value>
  bool IsSelected { get; set; }

  /// <summary>
  /// Gets the name of the group.
  /// </summary>
  string GroupName { get; }

  /// <summary>
  /// Gets or sets the element.
  /// </summary>
  object Element { get; set; }
}
