namespace Lantedor.Mobile.Core.Services.DataMigration
{
    /// <summary>
    /// How far data moved from its old place to its new one.
    /// </summary>
    public enum MigrationStatus
    {
        /// <summary>
        /// Not yet: the data is read and written at its old place only.
        /// </summary>
        None,

        /// <summary>
        /// Under way, at least one value already moved: the data is read at its new place, else
        /// moved there from the old one, and written at its new place only.
        /// </summary>
        AtLeastOne,
    }
}
