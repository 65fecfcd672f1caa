using Lantedor.Mobile.Interfaces.Data;

using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Interfaces;

/// <summary>
/// Widget for drawer content
/// </summary>
public interface IWidget
{
  /// <summary>
  /// Gets the view model associated with this widget.
  /// </summary>
  IWidgetViewModel ViewModel { get; }
}
