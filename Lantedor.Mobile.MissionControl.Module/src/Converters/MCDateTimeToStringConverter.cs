using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Microsoft.Maui.Controls;
using System;
using System.Globalization;

namespace Lantedor.Mobile.MissionControl.Converters;

/// <summary>
/// Converter to return a readable date string from a DateTime
/// </summary>
public sealed class MCDateTimeToStringConverter : OneWayValueConverter
{
    #region Private Fields

    /// <summary>
    /// Texts are read once per converter instance, so a language change after construction is not
    /// reflected until a new converter is created.
    /// </summary>
    private readonly string _todayText = ResourcesProvider.GetString("STR_TODAY");
    private readonly string _yesterdayText = ResourcesProvider.GetString("STR_YESTERDAY");
    /// <summary>
    /// Format string with the date as {0} and the time as {1}.
    /// </summary>
    private readonly string _dateAtTimeFormat = ResourcesProvider.GetString("STE_LABEL_DATE_AT_TIME");

    private readonly ITimeFormatService _timeFormatService;

    #endregion Private Fields

    #region Public Properties

    /// <summary>
    /// Gets or sets a value indicating if the resulting string should only contains
    /// the date or also contains the time.
    /// </summary>
    /// <remarks>
    /// Default value is false (also displays the time)
    /// </remarks>
    public bool ShowDateOnly { get; set; }

    /// <summary>
    /// When set to False (default) the date is shown in the short format e.g. "Sep 12",
    /// otherwise with the full month e.g. "Wed September 12", today and yesterday being suffixed instead of prefixed by the day
    /// </summary>
    public bool ShowFullMonth { get; set; }

    #endregion Public Properties

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="MCDateTimeToStringConverter"/> class
    /// </summary>
    public MCDateTimeToStringConverter()
    {
        // May come back null; in that case the time part is silently dropped.
        _timeFormatService = ValueConverterExtensions.GetService<ITimeFormatService>(this);
    }

    #endregion Constructor

    #region Public Methods

    /// <inheritdoc />
    public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
    {
        if (value is not DateTime dateTime)
            return null;

        // Bindings that pass no culture fall back to the app's resource culture.
        culture ??= ResourcesProvider.CurrentCulture;

        var isToday = DateTime.Today == dateTime.Date;
        // Compares calendar dates only, so 23:59 yesterday and 00:01 yesterday are both
        // "yesterday"; future dates are neither.
        var isYesterday = DateTime.Today - dateTime.Date == TimeSpan.FromDays(1);

        // ex: Wed September 2 at 3:22 PM
        // or: Sep 2 at 3:22 PM

        var stringFormat = string.Empty;

        if (ShowFullMonth)
        {
            // Today and yesterday get their label as a suffix instead of a weekday, e.g.
            // "September 2 (Today)" versus "Wed September 2".
            if (!isToday && !isYesterday)
                stringFormat = "ddd ";

            stringFormat += "MMMM d";
        }
        else
        {
            // The short format never adds today/yesterday labels, e.g. "Sep 2".
            stringFormat += "MMM d";
        }

        var result = dateTime.ToString(stringFormat, culture);

        if (ShowFullMonth)
        {
            if (isToday)
                result += $" ({_todayText})";
            else if (isYesterday)
                result += $" ({_yesterdayText})";
        }

        if (!ShowDateOnly && _timeFormatService is not null)
        {
            // e.g. "Sep 2" and "3:22 PM" become "Sep 2 at 3:22 PM" with an English resource.
            result = string.Format(_dateAtTimeFormat, result, _timeFormatService.ToTimeString(dateTime, true));
        }

        return result;
    }

    #endregion Public Methods
}
