namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// Gives the application's icon font (the "GenFont" family).
    /// </summary>
    public interface IGenFontService
    {
        /// <summary>
        /// Opens the font file; the caller disposes the stream.
        /// </summary>
        Stream LoadFontResourceStream();
    }
}
