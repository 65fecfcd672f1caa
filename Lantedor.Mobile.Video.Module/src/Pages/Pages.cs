/*
 * Each nested class exposes the string identifier of one page of the module. Three of these are
 * static fields, while AddBookmark's is a constant.
 */
namespace Lantedor.Mobile.Video.Pages;

public static class Pages
{
    public static class CameraEventsReportFilter
    {
        public static string Id = "{984E3E69-5BA2-4A0C-994A-B5AE18000DA3}";
    }

    public static class MultiVideoPlayer
    {
        public static string Id = "{EDBA4D92-3D32-49B0-8086-48C70BFD7244}";
    }

    public static class VideoPlayer
    {
        public static string Id = "{357D7C45-BFA7-4D10-8A44-DCDB997608D5}";
    }

    public static class AddBookmark
    {
        public const string Id = "{3F21D564-1676-40C6-904E-02AB5BE422AD}";
    }
}
