/*
 * Data-contract bag of display settings for a datum: colours, title, description, group, icon, map
 * shape, visibility, clustering and a list of name–value fields.
 */
namespace Lantedor.Plugins.Correlation.Models;

using System.Collections.Generic;
using System.Runtime.Serialization;

[DataContract]
public sealed class DatumDescriptor : IExtensibleDataObject
{
    #region Properties

    [DataMember]
    public string BackgroundColor { get; set; }

    public ExtensionDataObject ExtensionData { get; set; }

    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public List<KeyValuePair<string, string>> Fields { get; set; }

    [DataMember]
    public string ForegroundColor { get; set; }

    [DataMember]
    public string Group { get; set; }

    [DataMember]
    public string Icon { get; set; }

    /// <summary>
    /// Defaults to true for instances created with new, so clustering is on unless turned off.
    /// </summary>
    [DataMember]
    public bool IsClusterable { get; set; } = true;

    [DataMember]
    public bool IsVisible { get; set; }

    [DataMember]
    public string Title { get; set; }

    [DataMember]
    public string MapShape { get; set; }

    /// <summary>
    /// Starts at 1 for newly constructed instances.
    /// </summary>
    [DataMember]
    public int Version { get; set; } = 1;

    #endregion
}
