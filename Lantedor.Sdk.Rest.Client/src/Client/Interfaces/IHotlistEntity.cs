/*
 * Extends IContentFileEntity with colour, notification address, sound file, priority, transfer,
 * download, privacy, covert and wildcard settings. The Field attribute binds each one to a field
 * of the same name.
 */
using Lantedor.Sdk.Rest.Client.Attributes;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    public interface IHotlistEntity : IContentFileEntity
    {
        [Field("Color")]
        string Color { get; set; }
        [Field("DownloadOnlyAtLogon")]
        bool DownloadOnlyAtLogon { get; set; }
        [Field("EmailNotificationAddress")]
        string EmailNotificationAddress { get; set; }
        [Field("ExpeditiveTransfer")]
        bool ExpeditiveTransfer { get; set; }
        /// <summary>
        /// HitPriority is unsigned, so it can hold zero or higher but never a negative value.
        /// </summary>
        [Field("HitPriority")]
        uint HitPriority { get; set; }
        [Field("IsCovert")]
        bool IsCovert { get; set; }
        [Field("OverridePrivacy")]
        bool OverridePrivacy { get; set; }
        [Field("SoundFile")]
        string SoundFile { get; set; }
        [Field("UseWildcards")]
        bool UseWildcards { get; set; }
    }
}
