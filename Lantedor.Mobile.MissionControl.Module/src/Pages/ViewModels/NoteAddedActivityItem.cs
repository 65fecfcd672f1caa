/*
 * Activity row for an added note that holds the note payload and its data format. It always passes
 * hasExtraHeight true to the base constructor, so every note row is built with extra height.
 */
using System;
using Lantedor.Mobile.MissionControl.Enums;
using Microsoft.Maui;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels;

public class NoteAddedActivityItem : ActivityItem
{
    public string Payload { get; }
    public NoteDataFormat PayloadDataFormat { get; }

    public NoteAddedActivityItem(
        ActivityType activityType,
        DateTime activityTime,
        string userName,
        string value,
        string payload,
        NoteDataFormat dataFormat,
        Thickness padding ,
        bool isSingleItem)
        : base(activityType, activityTime, userName, value, padding, isSingleItem, hasExtraHeight: true)
    {
        Payload = payload;
        PayloadDataFormat = dataFormat;
    }
}
