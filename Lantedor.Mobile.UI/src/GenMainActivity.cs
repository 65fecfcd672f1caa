/*
 * Android base activity that fixes the order of app creation and passes permission results into
 * the shared permission pipeline. OnCreate is sealed, so subclasses hook in through
 * OnWillCreateApp and then OnDidCreateApp. Both run after the MAUI base has built the app.
 */
using Lantedor.Mobile.UI;
using Microsoft.Maui.Platform;
using Android.Content.PM;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Microsoft.Maui;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Permissions;

namespace Lantedor.Mobile.UI;

public abstract class GenMainActivity : MauiAppCompatActivity
{
    protected sealed override void OnCreate(Bundle? savedInstanceState)
    {
        base.OnCreate(savedInstanceState);
        OnWillCreateApp(savedInstanceState);
        OnDidCreateApp(savedInstanceState);
    }

    protected virtual void OnWillCreateApp(Bundle? savedInstanceState) { }

    protected virtual void OnDidCreateApp(Bundle? savedInstanceState) { }

    public override void OnRequestPermissionsResult(
        int requestCode,
        string[] permissions,
        [GeneratedEnum] Permission[] grantResults
    )
    {
        base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        // Only the request code and the grant array are wrapped; the permission names are not
        // passed on. The sender is this activity.
        PermissionResultProvider.PublishResult(
            this,
            new PermissionResult(requestCode, grantResults)
        );
    }
}
