/*
 * Converts hit types to and from localized rule names looked up in ResourcesProvider. The untyped
 * Convert accepts a HitType, an int or a string and funnels each into the typed Convert(HitType).
 * ConvertBack matches a name against the same four resource strings, so both directions depend on
 * those resource keys staying paired.
 */
using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Resources;
using Lantedor.Client.Enums;

namespace Lantedor.Mobile.AutoVu.Converters
{
    public class HitTypeToStringConverter : ValueConverter<HitType, string>
    {
        /// <summary>
        /// Any other value type, including null, returns null.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is HitType hitTypeEnum)
            {
                return Convert(hitTypeEnum);
            }
            else if (value is int hitTypeValue)
            {
                return Convert(hitTypeValue);
            }
            else if (value is string hitTypeString)
            {
                return Convert(hitTypeString);
            }
            return null;
        }

        public string Convert(int hitType)
        {
            // IsDefined keeps unnamed values from being cast, so an int with no matching HitType
            // member returns null.
            if (Enum.IsDefined(typeof(HitType), hitType))
            {
                return Convert((HitType)hitType);
            }

            return null;
        }

        public string Convert(string hitType)
        {
            // TryParse also accepts numeric text, so a string such as "99" parses even if no
            // member has that value. The typed Convert then returns an empty string rather than
            // null.
            if (Enum.TryParse<HitType>(hitType, out HitType hitTypeEnum))
            {
                return Convert(hitTypeEnum);
            }
            return null;
        }

        /// <summary>
        /// Text matching none of the four names, including null or empty text, falls back to
        /// Hotlist. A failed lookup therefore can't be told apart from a real hotlist name.
        /// </summary>
        public override HitType ConvertBack(string hitType)
        {
            if (hitType == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_HOTLIST_RULE"))
            {
                return HitType.Hotlist;
            }
            else if (hitType == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_OVERTIME_RULE"))
            {
                return HitType.Overtime;
            }
            else if (hitType == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERMIT"))
            {
                return HitType.Permit;
            }
            else if (hitType == ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_PERMIT_RESTRICTION_RULE"))
            {
                return HitType.SharedPermit;
            }

            return HitType.Hotlist;
        }

        public override string Convert(HitType hitType)
        {
            // Starts empty, so a HitType outside the four cases yields an empty string rather than
            // null.
            string result = "";
            switch (hitType)
            {
                case HitType.Hotlist:
                    result =  ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_HOTLIST_RULE");
                    break;
                case HitType.Overtime:
                    result = ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_OVERTIME_RULE");
                    break;
                case HitType.Permit:
                    result = ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_PERMIT");
                    break;
                case HitType.SharedPermit:
                    result = ResourcesProvider.GetString("STE_ENTITY_TYPE_NAME_LPR_PERMIT_RESTRICTION_RULE");
                    break;
            }

            return result;
        }
    }
}
