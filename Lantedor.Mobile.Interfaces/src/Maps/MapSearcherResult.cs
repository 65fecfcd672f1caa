/*
 * One entry in a map search result. It is built from a point, from bounds or from a map object,
 * and can carry optional details, an icon, an image and a tap command. All three constructors
 * start Priority at int.MaxValue. Type is virtual and returns Others unless a subclass overrides
 * it.
 */
using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Maui;
using System;
using System.Windows.Input;

namespace Lantedor.Mobile.Interfaces.Maps;

public class MapSearcherResult
{
	public MapSearcherResult(Guid id, GeoCoordinate location, string title)
	{
		Id = id;
		Location = location;
		Title = title;
		// Priority starts at the largest int, so any value assigned later is lower or equal.
		Priority = int.MaxValue;
	}

	public MapSearcherResult(Guid id, IBounds viewArea, string title)
	{
		Id = id;
		// Location is taken from the center of the bounds, and the bounds are kept in ViewArea.
		// The other two constructors leave ViewArea null.
		Location = viewArea.Center;
		ViewArea = viewArea;
		Title = title;
		Priority = int.MaxValue;
	}

	public MapSearcherResult(IMapObject mapObject, string title)
	{
		// The id comes from the map object's GuidValue, and the location is built from its
		// latitude and longitude.
		Id = mapObject.GuidValue;
		Location = new GeoCoordinate(mapObject.Latitude, mapObject.Longitude);
		Title = title;
		Priority = int.MaxValue;
	}

	public string Details { get; set; }

	public Guid Id { get; }

	public Icons? Icon { get; set; }

	public IImageSource Image { get; set; }

	public bool IsExactMatch { get; set; }

	public GeoCoordinate Location { get; set; }

	public ICommand OnTappedCommand { get; set; }

	public int Priority { get; set; }

	public string Title { get; set; }

	public virtual MapSearchType Type => MapSearchType.Others;
	public IBounds ViewArea { get; set; }

	/// <summary>
	/// Uses the runtime type name, so a subclass shows its own name, as in "MapSearcherResult: main
	/// st".
	/// </summary>
	public override string ToString()
	{
		var type = GetType();
		return type.Name + ": " + Title;
	}
}
