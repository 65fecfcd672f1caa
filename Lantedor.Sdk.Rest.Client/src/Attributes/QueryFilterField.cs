namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Validity flags of the fields used by query filters. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class QueryFilterField
    {
        public const uint Update = 0x1u;
        public const uint Query = 0x2u;
    }
}
