using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the contract for a service that presents cameras.
/// </summary>
public interface ICameraPresenterService
{
  /// <summary>
  /// Shows cameras linked to the given entities. lastSelectedItems keeps the prior selection.
  /// silentFail suppresses user-facing errors, and the result reports whether a camera was shown.
  /// </summary>
  Task<bool> ShowCameraFromEntities(IList<IEntity> entities, List<Guid> lastSelectedItems = null, bool silentFail = false, CancellationToken cancellationToken = default);

  /// <summary>
  /// Gets the list of supported camera holder types.
  /// </summary>
  IReadOnlyList<Type> CameraHolderTypes { get; }
}
