namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Validity flags limited to one kind of entity. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class EntityFieldFlags
    {
        public const uint ConfigurationEntityOnly = 0x1u;
        public const uint MaintenanceEntityOnly = 0x2u;
        public const uint RoleEntityOnly = 0x4u;
        public const uint SyncEntityOnly = 0x8u;
        public const uint SynchroEntityOnly = 0x10u;
    }
}
