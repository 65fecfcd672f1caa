using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Maps;

/// <summary>
/// A map pin for an action plan (map automation).
/// </summary>
public interface IAutomationMapObject : IClusterableMapObject
{
  IActionPlanEntity ActionPlan { get; }
}
