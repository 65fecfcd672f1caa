/*
 * A fixed Guid identifying the main menu page context.
 */
namespace Lantedor.Mobile.Interfaces;

public static class PageContexts
{
	public static Guid MainMenu = new Guid("{330D82C3-DEA2-4B99-BA6D-5840E22AAF5B}");
}
