using System;
using System.Threading.Tasks;
using Android.OS;
using _Microsoft.Android.Resource.Designer;
using Android.Content.PM;
using Microsoft.Maui.ApplicationModel;

// See https://learn.microsoft.com/en-us/dotnet/maui/migration/custom-permissions
// https://github.com/dotnet/maui/issues/16462

namespace Lantedor.Mobile.CustomPermissions;

/// <summary>
/// Requests the notification permission when the app targets API 33+; otherwise returns the current status.
/// </summary>
public sealed class PostNotification : Permissions.BasePlatformPermission
{
    /// <summary>
    /// Return the list of require permissions to request.
    /// </summary>
    public override (string androidPermission, bool isRuntime)[] RequiredPermissions
    {
        // The true flag marks POST_NOTIFICATIONS as a runtime permission, so the base request
        // shows a prompt when RequestAsync calls it.
        get => new(string, bool)[] { (Android.Manifest.Permission.PostNotifications, true) };
    }
    

    /// <summary>
    ///     Creates a request for the <see cref="PostNotification"/> permission. The request will be executed when awaited.
    /// </summary>
    /// <returns>Returns a task with the status result</returns>
    public override Task<PermissionStatus> RequestAsync()
    {
        // Android 13+ (API 33) requires POST_NOTIFICATIONS runtime permission.
        // On Android 12L (API 32) and below, notifications are granted by default.
        if (!OperatingSystem.IsAndroidVersionAtLeast(33))
            return Task.FromResult(PermissionStatus.Granted);
        if (Platform.AppContext.ApplicationInfo?.TargetSdkVersion >= BuildVersionCodes.Tiramisu)
        {
            // Android 13+ (API 33) requires POST_NOTIFICATIONS runtime permission.
            return base.RequestAsync();
        }
        else
        {
            // Android 12L (API 32) and below, notifications are granted by default.
            return CheckStatusAsync();
        }
    }
}

public sealed class StorageRead : Permissions.StorageRead
{
	public override (string androidPermission, bool isRuntime)[] RequiredPermissions
	{
		get
		{
			// This checks the device's OS version, not the app's target SDK as PostNotification
			// does. On Android 13+ an empty list means no storage permission is checked or
			// requested.
			if (OperatingSystem.IsAndroidVersionAtLeast(33))
				return Array.Empty<(string androidPermission, bool isRuntime)>();

			// Below API 33 the inherited MAUI permission list is kept unchanged.
			return base.RequiredPermissions;
		}
	}
}

public sealed class StorageWrite : Permissions.StorageWrite
{
	public override (string androidPermission, bool isRuntime)[] RequiredPermissions
	{
		get
		{
			// Same device-version rule as StorageRead. Keep the two classes in step so read and
			// write behave alike on each Android version.
			if (OperatingSystem.IsAndroidVersionAtLeast(33))
				return Array.Empty<(string androidPermission, bool isRuntime)>();

			return base.RequiredPermissions;
		}
	}
}

public class Resource : _Microsoft.Android.Resource.Designer.Resource
{
}
