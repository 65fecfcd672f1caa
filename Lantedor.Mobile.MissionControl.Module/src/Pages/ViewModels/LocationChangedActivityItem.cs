/*
 * Activity row for a location change that keeps a coordinate alongside the common activity data.
 * Unlike the read-only fields on the other rows, Coordinate is settable and goes through
 * SetProperty, so a bound view can follow later changes.
 */
using System;
using Lantedor.Client;
using Lantedor.Mobile.MissionControl.Enums;
using Microsoft.Maui;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

public class LocationChangedActivityItem : ActivityItem
{
    private GeoCoordinate _coordinate;

    public GeoCoordinate Coordinate
    {
        get => _coordinate;
        set => SetProperty(ref _coordinate, value);
    }
    
    public LocationChangedActivityItem(ActivityType activityType, DateTime activityTime, string userName, string value, GeoCoordinate coordinate, Thickness padding = default, bool isSingleItem = false,  bool hasExtraHeight = false)
        : base(activityType, activityTime, userName, value, padding, isSingleItem, hasExtraHeight)
    {
        Coordinate = coordinate;
    }
}
