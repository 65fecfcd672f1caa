/*
 * Field object carrying Name, FriendlyDescription, EncryptionMode and ForceReset, plus a nullable
 * Guid MandatoryExistingEntity that can be left null.
 */
namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    using Newtonsoft.Json;
    using Lantedor.Sdk.Rest.Client.Helpers;
    using System;

    public interface ISite : IFieldObject
    {
        string Name { get; set; }

        Guid? MandatoryExistingEntity { get; set; }

        string FriendlyDescription { get; set; }

        string EncryptionMode { get; set; }

        bool ForceReset { get; set; }
    }
}
