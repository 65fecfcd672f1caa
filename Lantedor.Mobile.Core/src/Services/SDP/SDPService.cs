/*
 * Turns SDP text into one announcement per media section in a single pass over its lines, tracking
 * a session direction and the current section's media, port and direction in shared locals. A
 * section is added only when the next "m=" line or the end of the text closes it. Direction
 * attributes met before any "m=" line set the session default; those after it set the current
 * section, and a section without one takes the session's. For example "a=recvonly\nm=audio 49170
 * RTP/AVP 0\nm=video 51372/2 RTP/AVP 31\na=sendonly" gives audio on 49170 receive-only, then video
 * on 51372 send-only.
 */
using Lantedor.Mobile.Core.SDP;

namespace Lantedor.Mobile.Core.Services.SDP
{
    /// <summary>
    /// <see cref="ISDPService"/> over the SDP text format (RFC 4566): each "m=" line opens a media
    /// section whose direction attribute, when it has one, overrides the session's.
    /// </summary>
    public sealed class SDPService : ISDPService
    {
        /// <inheritdoc />
        public IEnumerable<SDPMediaAnnouncement> ParseMediaReception(string sdp)
        {
            var announcements = new List<SDPMediaAnnouncement>();
            // Null, empty or blank text yields an empty list rather than an exception.
            if (string.IsNullOrWhiteSpace(sdp))
            {
                return announcements;
            }

            // With no direction before the first section, every section without its own direction
            // reads as send-receive.
            var sessionStatus = MediaStreamStatusEnum.SendReceive;
            // Null until the first "m=" line; this routes earlier direction attributes to the
            // session and keeps CloseSection from adding anything before a section exists.
            SDPMediaTypesEnum? media = null;
            var port = 0;
            MediaStreamStatusEnum? mediaStatus = null;

            void CloseSection()
            {
                if (media.HasValue)
                {
                    announcements.Add(new SDPMediaAnnouncement(media.Value, port, mediaStatus ?? sessionStatus));
                }
            }

            // Splitting on '\n' and trimming each piece also drops the '\r' of CRLF line endings.
            foreach (var rawLine in sdp.Split('\n'))
            {
                var line = rawLine.Trim();
                if (line.StartsWith("m=", StringComparison.Ordinal))
                {
                    // The previous section is added before its state is overwritten; mediaStatus
                    // is then reset so one section's direction never carries into the next.
                    CloseSection();
                    (media, port) = ParseMediaLine(line.Substring(2));
                    mediaStatus = null;
                }
                else if (line.StartsWith("a=", StringComparison.Ordinal) && TryParseDirection(line.Substring(2), out var status))
                {
                    // Once any section has opened, no later attribute can change the session
                    // direction.
                    if (media.HasValue)
                    {
                        mediaStatus = status;
                    }
                    else
                    {
                        sessionStatus = status;
                    }
                }
            }

            // Without this final close the last section would be lost.
            CloseSection();
            return announcements;
        }

        /// <summary>
        /// "&lt;media&gt; &lt;port&gt;[/&lt;count&gt;] &lt;proto&gt; &lt;fmt&gt; ...": a port that is not a number reads 0.
        /// </summary>
        private static (SDPMediaTypesEnum media, int port) ParseMediaLine(string value)
        {
            var fields = value.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Matching ignores case; a missing or unparsed name, or one that parses to Unknown,
            // gives Unknown, and such a section is still added.
            var media = fields.Length > 0 && Enum.TryParse<SDPMediaTypesEnum>(fields[0], true, out var parsed) && parsed != SDPMediaTypesEnum.Unknown
                ? parsed
                : SDPMediaTypesEnum.Unknown;
            var port = 0;
            if (fields.Length > 1)
            {
                // "51372/2" reads as 51372, the count after the slash being dropped; a failed
                // parse leaves 0.
                _ = int.TryParse(fields[1].Split('/')[0], out port);
            }

            return (media, port);
        }

        private static bool TryParseDirection(string attribute, out MediaStreamStatusEnum status)
        {
            // Matching is exact and case-sensitive; any other attribute, such as "rtpmap:0
            // PCMU/8000", returns false and is skipped.
            switch (attribute)
            {
                case "sendrecv":
                    status = MediaStreamStatusEnum.SendReceive;
                    return true;
                case "sendonly":
                    status = MediaStreamStatusEnum.SendOnly;
                    return true;
                case "recvonly":
                    status = MediaStreamStatusEnum.ReceiveOnly;
                    return true;
                case "inactive":
                    status = MediaStreamStatusEnum.Inactive;
                    return true;
                default:
                    status = default;
                    return false;
            }
        }
    }
}
