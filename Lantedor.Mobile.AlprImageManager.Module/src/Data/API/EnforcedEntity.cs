namespace Lantedor.Mobile.AlprImageManager.Data.API
{
    /// <summary>
    /// Enforced entity.
    /// </summary>
    public sealed class EnforcedEntity
    {
        /// <summary>
        /// Initializes an instance of the <see cref="EnforcedEntity" /> class.
        /// </summary>
        /// <param name="entityId">
        /// The entity identifier.
        /// </param>
        /// <param name="enforcementStatus">
        /// The enforcement status.
        /// </param>
        public EnforcedEntity(string entityId, EnforcementStatus enforcementStatus)
        {
            // Neither argument is validated, so EntityId may be null.
            this.EntityId = entityId;
            this.EnforcementStatus = enforcementStatus;
        }

        /// <summary>
        /// Gets the entity identifier.
        /// </summary>
        public string EntityId { get; }

        /// <summary>
        /// Gets the enforcement status.
        /// </summary>
        public EnforcementStatus EnforcementStatus { get; }
    }
}
