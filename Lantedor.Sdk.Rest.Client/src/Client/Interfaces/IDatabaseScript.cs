/*
 * Field object pairing a creation script and its expected version with a list of versioned upgrade
 * items.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

public interface IDatabaseScript : IFieldObject
{
    public int ExpectedVersion { get; set; }
    public string CreationScript { get; set; }
    public IList<IDbUpgradeItem> UpgradeItems { get; set; }
}
