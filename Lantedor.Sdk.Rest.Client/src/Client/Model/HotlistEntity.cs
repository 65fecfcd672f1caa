namespace Lantedor.Sdk.Rest.Client.Client.Model
{
  using Lantedor.Sdk.Rest.Client.Attributes;
  using Lantedor.Sdk.Rest.Client.Client.Interfaces;
  using Newtonsoft.Json.Linq;
  /// <summary>
  /// Hotlist entities
  /// </summary>
  [EntityType("Hotlists", typeof(IHotlistEntity), typeof(HotlistEntity))]
  public class HotlistEntity : ContentFileEntity, IHotlistEntity
  {
    /// <summary>
    /// Gets or sets the color associated with the hotlist.
    /// </summary>
    [Field("Color")]
    public string Color { get => this.GetField(); set => this.SetField(value); }
    /// <summary>
    /// Gets or sets the data will be downloaded only when the VMK starts.
    /// </summary>
    [Field("DownloadOnlyAtLogon")]
    public bool DownloadOnlyAtLogon { get => this.GetField<bool>(); set => this.SetField(value); }
    /// <summary>
    /// Gets or sets one or more email addresses to notify on hot-list
    /// match.
    /// </summary>
    [Field("EmailNotificationAddress")]
    public string EmailNotificationAddress { get => this.GetField(); set => this.SetField(value); }
    /// <summary>
    /// Gets or sets if expeditive transfer to hotlists is enabled.
    /// </summary>
    [Field("ExpeditiveTransfer")]
    public bool ExpeditiveTransfer { get => this.GetField<bool>(); set => this.SetField(value); }
    /// <summary>
    /// Gets or sets the priority of the match with the hot-list.
    /// </summary>
    [Field("HitPriority")]
    public uint HitPriority { get => this.GetField<uint>(); set => this.SetField(value); }
    /// <summary>
    /// Gets or sets whether a hit on this hot-list should be
    /// reported as a covert alert on mobile.
    /// </summary>
    [Field("IsCovert")]
    public bool IsCovert { get => this.GetField<bool>(); set => this.SetField(value); }
    /// <summary>
    /// Gets or sets whether a hit on this hot-list should ignore
    /// privacy protection.
    /// </summary>
    [Field("OverridePrivacy")]
    public bool OverridePrivacy { get => this.GetField<bool>(); set => this.SetField(value); }
    /// <summary>
    /// Gets or sets the name of the sound file to play when a license plate that
    /// matches a license plate in the hotlist is found.
    /// </summary>
    [Field("SoundFile")]
    public string SoundFile { get => this.GetField(); set => this.SetField(value); }
    /// <summary>
    /// Gets or sets a value that specifies whether you can use wildcards.
    /// </summary>
    [Field("UseWildcards")]
    public bool UseWildcards { get => this.GetField<bool>(); set => this.SetField(value); }
    /// <summary>
    /// Class HotlistEntity ctor.
    /// </summary>
    public HotlistEntity():base("Hotlists")
    {
    }

    /// <summary>
    /// Creates a new instance of the HotlistEntity class from the provided
    /// system data.
    /// </summary>
    public HotlistEntity(IEntity source) : base(source) { }
  }
}
