/*
 * Activity row that carries, besides the common activity data, a read-only count fixed at
 * construction; it adds no other behaviour.
 */
using System;
using Lantedor.Mobile.MissionControl.Enums;
using Microsoft.Maui;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

public class LinkedOrUnlinkedActivityItem : ActivityItem
{
    public int Count { get; }

    public LinkedOrUnlinkedActivityItem(ActivityType activityType, DateTime activityTime, string userName, string value, int count, Thickness padding, bool isSingleItem)
        : base(activityType, activityTime, userName, value, padding, isSingleItem)
    {
        Count = count;
    }
}
