namespace Lantedor.Sdk.Rest.Client.Attributes
{
    /// <summary>
    /// Entity-level validity flags: each bit names a group of entity data that the server can invalidate on its own. Used as <see cref="FieldValidFlagsAttribute"/> arguments; an invalidation
    /// whose flags overlap a field's flags makes the entity cache reload that field.
    /// </summary>
    public static class ValidFlags
    {
        public const uint Summary = 0x1u;
        public const uint Configuration = 0x2u;
        public const uint Runtime = 0x4u;
        public const uint ReadOnly = 0x8u;
        public const uint Services = 0x10u;
        public const uint Privileges = 0x20u;
        public const uint UserConfiguration = 0x40u;
        public const uint UserRuntime = 0x80u;
        public const uint MasterConfiguration = 0x100u;
        public const uint MasterRuntime = 0x200u;
        public const uint Maintenance = 0x400u;
        public const uint Image = 0x800u;
        public const uint DesignConfiguration = 0x1000u;
        public const uint ActiveThreatLevels = 0x2000u;
        public const uint LogIncident = 0x4000u;
    }
}
