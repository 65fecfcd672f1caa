/*
 * Fixed Guids identifying the configuration, reports and alerts page groups. Being readonly, they
 * cannot be reassigned after type initialization.
 */
namespace Lantedor.Mobile.Interfaces;

public static class PageGroups
{
	public static readonly Guid Configuration = new Guid("{C2AD3DA0-911E-49D0-B92B-F6A50F7F3DD3}");
	public static readonly Guid Reports = new Guid("{E86C067D-6395-4D4F-AFC0-75688982ECF9}");
	public static readonly Guid Alerts = new Guid("{63EA6CE0-0B9C-473B-8124-C06801079E3A}");
}
