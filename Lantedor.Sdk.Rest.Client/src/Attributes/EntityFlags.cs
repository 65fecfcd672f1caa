namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Validity flags of entity sub-items. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class EntityFlags
    {
        public const uint HKSupportRW = 0x1u;
        public const uint PakRW = 0x2u;
        public const uint FullSubItems = 0x4u;
    }
}
