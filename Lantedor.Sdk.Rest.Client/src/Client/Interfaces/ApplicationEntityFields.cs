/*
 * Lists the property names of an application entity as string constants, extending those inherited
 * from EntityFields.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public class ApplicationEntityFields : EntityFields
    {
        public const string ApplicationVersionField = "ApplicationVersion";
        public const string AppTypeField = "AppType";
        public const string ExternalApplicationOwnerField = "ExternalApplicationOwner";
        public const string IsInBackwardCompatibilityModeField = "IsInBackwardCompatibilityMode";
        public const string LastLoggedTimestampField = "LastLoggedTimestamp";
        public const string LastLoggedUserField = "LastLoggedUser";
        public const string LoggedUserField = "LoggedUser";
        public const string MachineNameField = "MachineName";
        public const string StreamingVersionField = "StreamingVersion";
        /// <summary>
        /// "Version" and "ApplicationVersion" are two distinct names, so one constant cannot stand
        /// in for the other.
        /// </summary>
        public const string VersionField = "Version";
    }
}
