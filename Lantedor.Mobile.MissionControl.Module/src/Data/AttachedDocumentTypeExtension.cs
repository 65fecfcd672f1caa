/*
 * Classifies file type strings, such as content types or file names, as image or video by
 * case-insensitive substring matching against a token table, and extracts or compares their
 * extensions.
 */
namespace Lantedor.Mobile.MissionControl.Data;

public static class AttachedDocumentTypeExtension
{
    /// <summary>
    /// A new dictionary is built on each access.
    /// </summary>
    private static Dictionary<Core.Enums.MediaType, List<string>> SupportedTypes => new()
{
    { Core.Enums.MediaType.Image, new() { "image", ".jpg", ".jpeg", ".png", ".gif" } },
    { Core.Enums.MediaType.Video, new() { "video", ".mp4", ".mov" } }
};

    public static bool IsFileTypeSupported(this string fileType) => SupportedTypes.Any(supportedType => supportedType.Value.ContainsFileType(fileType));

    public static Core.Enums.MediaType? GetDocumentType(this string fileType)
    {
        if (!IsFileTypeSupported(fileType))
            return null;

        // Returns the first media type with a matching token, so "clip.MP4" gives Video.
        return SupportedTypes.FirstOrDefault(supportedType => supportedType.Value.ContainsFileType(fileType)).Key;
    }

    public static string GetFileExtension(this string fileType)
    {
        if (!IsFileTypeSupported(fileType))
            return string.Empty;

        var typeStrings = fileType.Split('.');

        // "photo.jpg" gives ".jpg", while "image/png" has no dot and gives empty.
        return typeStrings.Count() > 1 ? "." + typeStrings.LastOrDefault() : string.Empty;
    }

    public static bool ContainsExtension(this string fileName, string extension)
    {
        if (string.IsNullOrEmpty(fileName) || string.IsNullOrEmpty(extension))
            return false;

        var fileNameParts = fileName.Split('.');
        var ext = fileNameParts.LastOrDefault();

        // Comparison is case-sensitive, and leading dots on the extension are trimmed, so "a.jpg"
        // matches ".jpg".
        return ext == extension.TrimStart('.');
    }

    private static bool ContainsFileType(this List<string> types, string typeValue) => types.Any(fileType => typeValue.ToLowerInvariant().Contains(fileType));
}
