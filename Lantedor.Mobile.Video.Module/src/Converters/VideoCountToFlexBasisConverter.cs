using System;
using System.Globalization;
using Lantedor.Mobile.Core.Converter;
using Microsoft.Maui.Converters;

namespace Lantedor.Mobile.Video.Converters;

/// <summary>
/// Converts the home video layout count to a flex layout basis.
/// Example: This converter will allow to display either 3 videos per row with 3 lines, 2 per row with 2 lines or 1 by line with 1 line depending on the number of videos.
/// </summary>
public class VideoCountToFlexBasisConverter : OneWayValueConverter
{
    /// <summary>
    /// Gives each tile a flex basis from the video count: up to 3 gives 100%, 4 to 8 gives 50%, 9
    /// or more gives 33%. These thresholds must stay in step with ColumnCountConverter.
    /// </summary>
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        FlexBasisTypeConverter converter = new FlexBasisTypeConverter();
       
        // Like ColumnCountConverter, a null value throws here, and unparsable text falls back to
        // one per line.
        if (int.TryParse(value.ToString(), out int entityCount))
        {
            if (entityCount <= 3)
            {
                //Details count is <= 3, display 1 video per line
                return converter.ConvertFromInvariantString("100%");
            }
            
            if (entityCount <= 8)
            {
                //Details count is <= 8, display 2 videos per line
                return converter.ConvertFromInvariantString("50%");
            }
            
            //Details count is > 8, display 3 videos per line
            return converter.ConvertFromInvariantString("33%");
        }

        return converter.ConvertFromInvariantString("100%");
    }
}
