namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Adds access control unit field names to those inherited from UnitEntityFields.
    /// </summary>
    public class AccessControlUnitEntityFields : UnitEntityFields
    {
        /// <summary>
        /// Field name <see cref="IAccessControlUnit.ExtensionType"/>.
        /// </summary>
        public const string ExtensionTypeField = "ExtensionType";



    }
}
