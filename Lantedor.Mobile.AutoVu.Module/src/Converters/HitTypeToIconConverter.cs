/*
 * Maps a hit type to the icon string of the matching Icons member.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.UI;

namespace Lantedor.Mobile.AutoVu.Converters
{
    public class HitTypeToIconConverter : ValueConverter<HitType, string>
    {
        public override string Convert(HitType hitType)
        {
            // Hotlist is the preset, so any HitType value outside the four cases, such as an
            // undefined numeric value, gets the hotlist icon.
            Icons icon = Icons.Hotlist;
            switch (hitType)
            {
                case HitType.Hotlist:
                    icon = Icons.Hotlist;
                    break;
                case HitType.Overtime:
                    icon = Icons.Overtime;
                    break;
                case HitType.Permit:
                    icon = Icons.Permit;
                    break;
                case HitType.SharedPermit:
                    icon = Icons.SharedPermit;
                    break;
            }
            return icon.GetIcon();
        }
    }
}
