namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Validity flags of static, modifiable and dynamic field groups. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class FieldFlags
    {
        public const uint Static = 0x1u;
        public const uint Modifiable = 0x2u;
        public const uint ReadOnly = 0x4u;
        public const uint Dynamic = 0x8u;
        public const uint Dynamic1 = 0x10u;
        public const uint Dynamic10 = 0x20u;
        public const uint Dynamic14 = 0x40u;
    }
}
