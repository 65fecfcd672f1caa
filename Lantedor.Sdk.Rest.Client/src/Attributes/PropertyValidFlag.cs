namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Validity flags of cardholder and credential property groups. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class PropertyValidFlag
    {
        public const uint Configuration = 0x1u;
        public const uint RegistrationData = 0x2u;
        public const uint LastAccessInfo = 0x4u;
        public const uint Groups = 0x8u;
        public const uint Credentials = 0x10u;
        public const uint AccessPointRules = 0x20u;
    }
}
