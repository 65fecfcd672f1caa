namespace Lantedor.Mobile.Core.Medias
{
    /// <summary>
    /// The size a taken photo is scaled to.
    /// </summary>
    public enum PhotoSize
    {
        Full,
        Large,
        Medium,
        Small,
    }
}
