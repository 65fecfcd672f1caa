/*
 * Wraps MapParameters in navigation parameters whose task completes with a MapResults value.
 */
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.Interfaces;

public sealed class MapParametersWithResult : TaskCompletionNavigationParameters<MapResults>
{
	public MapParameters MapParameters { init; get; }
}
