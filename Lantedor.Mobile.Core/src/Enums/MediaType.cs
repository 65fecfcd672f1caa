namespace Lantedor.Mobile.Core.Enums
{
    /// <summary>
    /// Kind of a media document.
    /// </summary>
    public enum MediaType
    {
        None = 0,
        Picture = 1,
        Image = Picture,
        Video = 2,
        File = 3,
    }
}
