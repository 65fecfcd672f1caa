namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Validity flags of extended entity information. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class FieldValidFlags
    {
        public const uint ExtendedInfoLoaded = 0x1u;
        public const uint NotGettable = 0x2u;
        public const uint Password = 0x4u;
        public const uint Recipients = 0x8u;
        public const uint Monitors = 0x10u;
        public const uint AlarmSchedule = 0x20u;
        public const uint AccessControlUnitOnly = 0x40u;
        public const uint ReadAll = 0xFFFFFFFFu;
        public const uint All = 0xFFFFFFFFu;
    }
}
