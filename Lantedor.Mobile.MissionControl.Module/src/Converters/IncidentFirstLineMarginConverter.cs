using System.Globalization;
using Microsoft.Maui.Layouts;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// A Convertor for the margin of the first line of a incident entry in the Incident list.
/// </summary>
public class IncidentFirstLineMarginConverter : IValueConverter
{
    private const int _boxSize = 16;
    private const double _scaleFactor = 0.8; // the scale of the font that is slightly smaller than medium

    /// <summary>
    /// This converter will move the first line of the item in the incident list view.
    /// Each view type has a different size first line font and box status icon.
    /// the conversion to the medium font size is different for each font size.
    /// </summary>
    /// <param name="parameter">parameter is just an the number of font size <p/> the value is one of the following<p/> 
    /// 0. - small <p/> 1. - medium <p/> 2. - large <p/> 3. - events </param>
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        // A null parameter throws here before parsing is tried.
        bool parseResult = int.TryParse(parameter.ToString(), out int viewType);

        if (parseResult == false)
        {
            return new Thickness(0); // if for some reason the convertor does not get right parameter, the element will be at the top of the cell (0)
        }

        // With a medium size of 16 the scaled font is 12.8, so small and medium views get a top
        // margin of 12.8 - 16 + 5 = 1.8.
        double mediumFont = Device.GetNamedSize(NamedSize.Medium, typeof(Label)) * _scaleFactor;

        double result = 0;

        // Any other number falls through with a top margin of 0, the same as large.
        switch (viewType)
        {
            case 0: // small
            case 1: // medium
                result = mediumFont - _boxSize + 5; // the offset from the center of the second line needed by the element to be centered
                break;

            case 2: // large
                result = 0; //the element will already be at the top of the cell
                break;

            case 3: //events
                // With small 14 and medium 16 the events margin is 12.8 - 11.2 = 1.6.
                double eventsFont = Device.GetNamedSize(NamedSize.Small, typeof(Label)) * _scaleFactor;
                result = mediumFont - eventsFont;
                break;
        }

        return new Thickness(0, result, 0, 0); // Thickness(left, top, right, bottom)
    }

    /// <inheritdoc/>
    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }
}
