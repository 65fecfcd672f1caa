/*
 * Immutable input for a map search. It carries the query text, search type, target map, current
 * location, visible area, a result cap that defaults to 50, and a geo-referenced flag that
 * defaults to true.
 */
using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Data;
using System;

namespace Lantedor.Mobile.Interfaces.Maps;

public sealed class MapSearcherContext : IMapContext
{
	public MapSearcherContext(string text,
		MapSearchType type,
		Guid mapId,
		GeoCoordinate currentLocation,
		IBounds viewArea,
		int maxResults = 50,
		bool isGeoReferenced = true)
	{
		// The text is lower-cased with the invariant culture, so "Main St" becomes "main st" and
		// comparisons against Text always see lower-case text. A null text throws here.
		Text = text.ToLowerInvariant();
		Type = type;
		MapId = mapId;
		CurrentLocation = currentLocation;
		ViewArea = viewArea;
		MaxResults = maxResults;
		IsGeoReferenced = isGeoReferenced;
	}

	public GeoCoordinate CurrentLocation { get; }

	public bool IsGeoReferenced { get; }

	public Guid MapId { get; }

	public int MaxResults { get; }

	public string Text { get; }

	public MapSearchType Type { get; }

	public IBounds ViewArea { get; }
}
