/*
 * Module-wide constants: the comment length cap and the plugin role type id.
 */
namespace Lantedor.Mobile.MissionControl.Data
{
	public static class Constants
	{
		public const int MAX_COMMENT_LENGTH = 1024;

		public const string PluginRoleTypeId = "{9E58371C-45CD-4557-ABDE-3A4FB9BC217C}";
	}
}
