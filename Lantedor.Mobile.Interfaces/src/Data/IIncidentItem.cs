using Lantedor.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Incident as shown in lists and on maps. Location comes from LocationEntity via GeoCoordinate.
/// Procedure fields are null when no procedure applies.
/// </summary>
public interface IIncidentItem
{
  /// <summary>
  /// Gets the entity unique identifier.
  /// </summary>
  Guid Id { get; }

  /// <summary>
  /// The name of the incident
  /// </summary>
  public string Name { get; set; }

  /// <summary>
  /// Gets the display identifier of the entity. Used to present the entity to the user.
  /// </summary>
  string DisplayId { get; }

  /// <summary>
  /// Trigger time of Incident
  /// </summary>
  DateTime TriggerTime { get; }

  /// <summary>
  /// Gets the entity Icon color.
  /// </summary>
  string Color { get; set; }

  /// <summary>
  /// The Icon source
  /// </summary>
  public ImageSource IncidentTypeIconSource { get; set; }

  /// <summary>
  /// Owner name
  /// </summary>
  public string OwnerName { get; set; }

  /// <summary>
  /// Owner identifier
  /// </summary>
  public Guid? OwnerId { get; set; }

  /// <summary>
  /// Name of the incident state
  /// </summary>
  public string StateName { get; set; }

  /// <summary>
  /// Priority name
  /// </summary>
  public string PriorityName { get; set; }

  /// <summary>
  /// Associated entity to the incident
  /// </summary>
  public IEntity LocationEntity { get; set; }

  /// <summary>
  /// Is item selected (used by sub lists)
  /// </summary>
  bool IsSelected { get; set; }

  /// <summary>
  /// The geo coordinate of the location associated with this incident
  /// </summary>
  GeoCoordinate GeoCoordinate { get; }

  /// <summary>
  /// Id of incident's current step
  /// </summary>
  Guid? CurrentStepId { get; set; }

  /// <summary>
  /// Id of incident's procedure
  /// </summary>
  Guid? ProcedureId { get; set; }

  /// <summary>
  /// Revision of incident's procedure
  /// </summary>
  int? ProcedureRevision { get; set; }

  /// <summary>
  ///  State of the Incident
  /// </summary>
  public Guid StateId { get; set; }
}
