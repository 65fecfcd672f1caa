/*
 * Immutable result of a map navigation. It holds the chosen map, a coordinate and bounds size, and
 * whether the coordinate is the device's own location.
 */
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Interfaces;

public sealed class MapResults
{
	public Guid MapId { init; get; }

	public bool IsCurrentDeviceLocation { init; get; }

	public GeoCoordinate Coordinate { init; get; }

	public GeoBoundsSize GeoBoundsSize { init; get; }
}
