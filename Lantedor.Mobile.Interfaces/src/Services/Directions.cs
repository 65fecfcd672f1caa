/*
 * A route given as a list of geographic points, together with a bounds value; both are stored as
 * passed in.
 */
using Lantedor.Client;
using System.Collections.Generic;

namespace Lantedor.Mobile.Interfaces.Services;

public class Directions
{
	public Directions(IList<GeoCoordinate> points, IBounds bounds)
	{
		Points = points;
		Bounds = bounds;
	}

	public IBounds Bounds { get; }
	public IList<GeoCoordinate> Points { get; }
}
