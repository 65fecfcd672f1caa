namespace Lantedor.Mobile.Core.Services
{
    /// <summary>
    /// <see cref="IGenFontService"/> reading the icon font shipped in the application package.
    /// </summary>
    public sealed class GenFontService : IGenFontService
    {
        /// <summary>
        /// The icon font file the application registers as "GenFont".
        /// </summary>
        public const string FontFileName = "sc_icons.ttf";

        /// <inheritdoc />
        public Stream LoadFontResourceStream() => FileSystem.OpenAppPackageFileAsync(FontFileName).GetAwaiter().GetResult();
    }
}
