/*
 * Maps between a camera event filter category and the event type id strings it covers. Convert
 * turns a CameraEventTypeFilter into a new list of ids, and ConvertBack turns one id string back
 * into its category. The typed Convert overload lets code use the mapping without supplying
 * binding arguments. The two switch tables must list the same ids for each category, so that every
 * id produced by Convert maps back to the filter that produced it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Video.Converters
{
    /// <summary>
    /// Implements the MAUI IValueConverter contract, so one instance can serve XAML bindings as
    /// well as direct calls.
    /// </summary>
    public class CameraEventTypeToEventTypeListConverter : IValueConverter
    {
        /// <summary>
        /// Passes null for the target type, parameter and culture, which the object overload never
        /// reads. Because the argument is always a CameraEventTypeFilter, the result is always a
        /// list, and it is empty for an enum value with no case below.
        /// </summary>
        public List<string>? Convert(CameraEventTypeFilter cameraEventTypeFilter)
        {
            return Convert(cameraEventTypeFilter, null!, null!, null!) as List<string> ?? null!;
        }

        #region IValueConverter

        public object? Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any value that isn't a CameraEventTypeFilter, including null, yields null instead of
            // a list.
            if (value is CameraEventTypeFilter filter)
            {
                // A new list is built on each call, so callers may change it without affecting
                // later results. For example, Motion gives the three CameraMotion ids, and an enum
                // value not named here falls to the empty list.
                var ids = filter switch
                {
                    CameraEventTypeFilter.FileDeleted => new List<string> { "ArchiveFileDeleted" },
                    CameraEventTypeFilter.Bookmarks => new List<string> { "CameraPlaybackBookmarkAdded", "CameraLiveBookmarkAdded" },
                    CameraEventTypeFilter.Motion => new List<string> { "CameraMotionOn", "CameraMotion", "CameraMotionOff" },
                    CameraEventTypeFilter.Recording => new List<string> { "ArchivingStartedOnMotionEvent", "ArchivingStoppedOnMotionEvent", "ArchivingStartedAutomatically", "ArchivingStoppedAutomatically", "ArchivingStartedByAlarm", "ArchivingStoppedByAlarm", "ArchivingStartedByExternalSource", "ArchivingStoppedByExternalSource", "ArchivingStartedManually", "ArchivingStoppedManually" },
                    CameraEventTypeFilter.Analytics => new List<string> { "VideoAnalyticsObjectCrossedLine", "VideoAnalyticsAdaptiveMotion", "VideoAnalyticsAudioAlarm", "VideoAnalyticsCrowdDetected", "VideoAnalyticsDirectionAlarm", "VideoAnalyticsFaceDetected", "VideoAnalyticsFaceRecognized", "VideoAnalyticsHeatMapChanged", "VideoAnalyticsLicensePlateInSight", "VideoAnalyticsLicensePlateOutofSight", "VideoAnalyticsLicensePlateReading", "VideoAnalyticsObjectConditionChange", "VideoAnalyticsObjectCountChanged", "VideoAnalyticsObjectCountReached", "VideoAnalyticsObjectDirectionChanged", "VideoAnalyticsObjectDetected", "VideoAnalyticsObjectEntered", "VideoAnalyticsObjectExited", "VideoAnalyticsObjectFall", "VideoAnalyticsObjectFollowingRoute", "VideoAnalyticsObjectInField", "VideoAnalyticsObjectLeft", "VideoAnalyticsObjectLoitering", "VideoAnalyticsObjectMerged", "VideoAnalyticsObjectRemoved", "VideoAnalyticsObjectRun", "VideoAnalyticsObjectSlide", "VideoAnalyticsObjectStopped", "VideoAnalyticsObjectSplit", "VideoAnalyticsObjectVelocityChanged", "VideoAnalyticsTailgating", "VideoAnalyticsTampering", "VideoAnalyticsTamperingOff", "VideoAnalyticsUndefined" },
                    _ => new List<string>()
                };
                return ids;
            }

            return null;
        }

        public object? ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a single id string is handled; a list or any other value returns null.
            if (value is string strEventTypeId)
            {
                // Matching is exact and case-sensitive. An id not listed here still returns
                // Analytics through the discard arm, so ConvertBack never yields null for a string
                // input.
                var activity = strEventTypeId switch
                {
                    "CameraPlaybackBookmarkAdded" or "CameraLiveBookmarkAdded" => CameraEventTypeFilter.Bookmarks,
                    "CameraMotionOn" or "CameraMotion" or "CameraMotionOff" => CameraEventTypeFilter.Motion,
                    "ArchivingStartedOnMotionEvent" or "ArchivingStoppedOnMotionEvent" or "ArchivingStartedAutomatically" or "ArchivingStoppedAutomatically" or "ArchivingStartedByAlarm" or "ArchivingStoppedByAlarm" or "ArchivingStartedByExternalSource" or "ArchivingStoppedByExternalSource" or "ArchivingStartedManually" or "ArchivingStoppedManually" => CameraEventTypeFilter.Recording,
                    "VideoAnalyticsObjectCrossedLine" or "VideoAnalyticsAdaptiveMotion" or "VideoAnalyticsAudioAlarm" or "VideoAnalyticsCrowdDetected" or "VideoAnalyticsDirectionAlarm" or "VideoAnalyticsFaceDetected" or "VideoAnalyticsFaceRecognized" or "VideoAnalyticsHeatMapChanged" or "VideoAnalyticsLicensePlateInSight" or "VideoAnalyticsLicensePlateOutofSight" or "VideoAnalyticsLicensePlateReading" or "VideoAnalyticsObjectConditionChange" or "VideoAnalyticsObjectCountChanged" or "VideoAnalyticsObjectCountReached" or "VideoAnalyticsObjectDirectionChanged" or "VideoAnalyticsObjectDetected" or "VideoAnalyticsObjectEntered" or "VideoAnalyticsObjectExited" or "VideoAnalyticsObjectFall" or "VideoAnalyticsObjectFollowingRoute" or "VideoAnalyticsObjectInField" or "VideoAnalyticsObjectLeft" or "VideoAnalyticsObjectLoitering" or "VideoAnalyticsObjectMerged" or "VideoAnalyticsObjectRemoved" or "VideoAnalyticsObjectRun" or "VideoAnalyticsObjectSlide" or "VideoAnalyticsObjectStopped" or "VideoAnalyticsObjectSplit" or "VideoAnalyticsObjectVelocityChanged" or "VideoAnalyticsTailgating" or "VideoAnalyticsTampering" or "VideoAnalyticsTamperingOff" or "VideoAnalyticsUndefined" => CameraEventTypeFilter.Analytics,
                    "ArchiveFileDeleted" => CameraEventTypeFilter.FileDeleted,
                    _ => CameraEventTypeFilter.Analytics
                };
                return activity;
            }
            return null;
        }

        #endregion
    }
}
