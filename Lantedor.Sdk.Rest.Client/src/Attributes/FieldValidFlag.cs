namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Validity flags of single field groups. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class FieldValidFlag
    {
        public const uint Available = 0x1u;
        public const uint PropertyModified = 0x2u;
        public const uint Administration = 0x4u;
        public const uint Summary = 0x8u;
        public const uint FilterProperty = 0x10u;
        public const uint IncludeLoadBalancing = 0x20u;
        public const uint IncludeServerRoleRelationships = 0x40u;
        public const uint IncludeSpecificXmlUpdate = 0x80u;
    }
}
