/*
 * Holds fixed, case-sensitive sets of plural entity-type names, one per view or filter; the same
 * plural spellings are the case labels GetFriendlyName recognises.
 */
namespace Lantedor.Mobile.Windows.Controls.Helpers
{
    public static class EntityTypeTemplateHelper
    {
        /// <summary>
        /// The only set here that holds "IntrusionAreas".
        /// </summary>
        public static ISet<string> AreaViewEntityTypeTemplate = new HashSet<string>()
        {
            "Cameras",
            "Doors",
            "TileLayouts",
            "Sequences",
            "TilePlugins",
            "LprUnits",
            "Patrollers",
            "IntrusionAreas",
        };

        /// <summary>
        /// Same as the area view set without "TilePlugins" and "IntrusionAreas".
        /// </summary>
        public static ISet<string> CameraEventFilterEntityTypeTemplate = new HashSet<string>()
        {
            "Cameras",
            "Doors",
            "TileLayouts",
            "Sequences",
            "LprUnits",
            "Patrollers",
        };

        /// <summary>
        /// Both entries also appear in every other set in this class.
        /// </summary>
        public static ISet<string> PlateReportFilterEntityTypeTemplate = new HashSet<string>()
        {
            "LprUnits",
            "Patrollers",
        };

        /// <summary>
        /// The only set with "Areas", which GetFriendlyName has no case for and so returns
        /// unchanged.
        /// </summary>
        public static ISet<string> MissionControlFilterEntityTypeTemplate = new HashSet<string>()
        {
            "Areas",
            "Cameras",
            "Doors",
            "LprUnits",
            "Patrollers",
            "TileLayouts",
            "TilePlugins",
            "Sequences",
        };
    }
}
