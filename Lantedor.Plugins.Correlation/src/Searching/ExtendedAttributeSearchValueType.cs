/*
 * Value kinds an extended-attribute search can target, from primitive types through time, radius
 * and region kinds to hyperlink media. Each has an explicit value from 0 through 18, so reordering
 * the members does not change their numbers.
 */
using System;

namespace Lantedor.Plugins.Correlation.Searching
{
    public enum ExtendedAttributeSearchValueType
    {
        String = 0,
        Int = 1,
        Long = 2,
        Double = 3,
        DateTime = 4,
        Bool = 5,
        DatumType = 6,
        TimeWindow = 7,
        RadiusMeters = 8,
        Frequency = 9,
        Region = 10,
        Entity = 11,
        Categorical = 12,
        Generic = 13,
        HyperlinkImage = 14,
        HyperlinkAudio = 15,
        HyperlinkVideo = 16,
        HyperlinkWebPage = 17,
        HyperlinkLocalFile = 18,
    }
}
