/*
 * Android application entry that passes the JNI handle to the MAUI base and builds the app from
 * the shared MauiProgram setup, with debugging off.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Lantedor.SecurityCenterMobile.Common;
using Microsoft.Maui;
using Microsoft.Maui.Hosting;
using Application = Android.App.Application;

namespace Lantedor.SecurityCenterMobile.Android
{
   [Application(Debuggable = false)]
   public class MainApplication : MauiApplication
   {
      public MainApplication(IntPtr handle, JniHandleOwnership transer)
         : base(handle, transer)
      {
      }

      protected override MauiApp CreateMauiApp() => MauiProgram.CreateMauiApp();
   }
}
