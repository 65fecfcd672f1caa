using System;
using System.Collections.Generic;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.AutoVu.Pages;

/// <summary>
/// Plate report navigation parameters
/// </summary>
public sealed class PlateReportParameters : NavigationParameters
{
    /// <summary>
    /// List of units
    /// </summary>
    public List<Guid> Units;

    /// <summary>
    /// Plate report type
    /// </summary>
    public PlateReportType ReportType;

    /// <summary>
    /// Indicates if only hits should be displayed
    /// </summary>
    public bool HitsOnly;
}
