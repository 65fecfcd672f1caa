/*
 * Field object holding one upgrade script with the source and target versions it spans.
 */
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces;

public interface IDbUpgradeItem : IFieldObject
{
    public int SourceVersion { get; set; }
    public int TargetVersion { get; set; }
    public string UpgradeScript { get; set; }
}
