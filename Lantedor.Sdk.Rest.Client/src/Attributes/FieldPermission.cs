namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Validity flags tied to the permissions a field change affects. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class FieldPermission
    {
        public const uint Read = 0x1u;
        public const uint Create = 0x2u;
        public const uint Update = 0x4u;
        public const uint Deletion = 0x8u;
        public const uint QueryForItems = 0x10u;
        public const uint RelatedDeletion = 0x20u;
        public const uint ReadAccess = 0x40u;
    }
}
