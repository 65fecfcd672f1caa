/*
 * Fixed Guids that identify map providers. Each is kept both as a const string and as a Guid
 * parsed from that string. AllMapProviders gathers nine of them. Custom is left out of that list
 * and marked obsolete, because custom providers get a fresh id when created.
 */
using System;
using System.Collections.Generic;

namespace Lantedor.Mobile.Interfaces.Maps;

public static class MapProviders
{
	/// <summary>
	/// The const strings can be used wherever a compile-time constant is needed. Each one is parsed
	/// into the matching Guid field below during type initialization, so a malformed string would
	/// make the type initializer throw and the whole class unusable.
	/// </summary>
	public const string ImageStringId = "00000000-0000-0000-0000-000000000000";
	public const string ArcGISStringId = "2f3a8f7a-51f4-4558-970f-0521687b661e";
	public const string BeNomadStringId = "aef66392-87a1-4f8b-a281-ab12691fb8ee";
	public const string BingStringId = "d0ceb371-f10a-4e12-a2c1-df617d6674a8";
	public const string BingHybridStringId = "94e2fcb4-caac-45ea-a1f9-8147c4b14970";
	public const string BingSatelliteStringId = "3ac742dd-966b-4cfb-b67d-33e7f82f2d37";
	public const string GoogleStringId = "d7287da0-a7ff-405f-8166-b6baf26d066c";
	public const string GoogleTerrainStringId = "a42edf2e-63c5-4967-9dbf-4efb3af7bc11";
	public const string GoogleSatelliteStringId = "9cb89d76-67e9-47cf-8137-b9ee9fc46388";
	public const string CustomStringId = "34632cfb-e460-4fb6-a3b4-75d066422844";

	/// <summary>
	/// These fields are readonly Guids, so code that compares provider ids can use them directly
	/// instead of parsing the strings again.
	/// </summary>
	public static readonly Guid Image = new Guid(ImageStringId);
	public static readonly Guid ArcGIS = new Guid(ArcGISStringId);
	public static readonly Guid BeNomad = new Guid(BeNomadStringId);
	public static readonly Guid Bing = new Guid(BingStringId);
	public static readonly Guid BingHybrid = new Guid(BingHybridStringId);
	public static readonly Guid BingSatellite = new Guid(BingSatelliteStringId);
	public static readonly Guid Google = new Guid(GoogleStringId);
	public static readonly Guid GoogleTerrain = new Guid(GoogleTerrainStringId);
	public static readonly Guid GoogleSatellite = new Guid(GoogleSatelliteStringId);

	/// <summary>
	/// Custom providers, just like WMS do not have a constant id; a new one is assigned on creation.
	/// </summary>
	[Obsolete("Custom providers, just like WMS do not have a constant id; a new one is assigned on creation.", false)]
	public static readonly Guid Custom = new Guid(CustomStringId);

	/// <summary>
	/// Holds the nine readonly Guids above, in declaration order, but leaves out Custom. The field
	/// is readonly while the List itself is not, so any entry added or removed through it is seen
	/// by every user of MapProviders.
	/// </summary>
	public static readonly List<Guid> AllMapProviders = new()
	{
		Image,
		ArcGIS,
		BeNomad,
		Bing,
		BingHybrid,
		BingSatellite,
		Google,
		GoogleTerrain,
		GoogleSatellite
	};
}
