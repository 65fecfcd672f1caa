namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Validity flags raised when a code or a location changes. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class FieldChangesFlags
    {
        public const uint Code = 0x1u;
        public const uint Location = 0x2u;
    }
}
