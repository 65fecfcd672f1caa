using Lantedor.Mobile.Core.Modules;
using Lantedor.Mobile.Windows.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Collections.Generic;

namespace Lantedor.SecurityCenterMobile.Common
{
   /// <summary>
   /// Startup module list: the application module alone uses Direct initialization and every other
   /// entry is Preloaded. List order is the order the modules are listed in, so new feature modules
   /// go after the application entry. The field is readonly but the List itself is mutable, so any
   /// caller can add or remove modules before the list is read.
   /// </summary>
   public static class ActiveModules
   {
      /// <summary>
      /// All modules used by this security center mobile client
      /// </summary>
      public static readonly List<ModuleInfo> Modules = [
         new ModuleInfo(typeof(Mobile.Application.Module), ModuleInitializationMode.Direct), // Application Module
            new ModuleInfo(typeof(Mobile.General.Module), ModuleInitializationMode.Preloaded), // General Module
            new ModuleInfo(typeof(Mobile.MissionControl.Module), ModuleInitializationMode.Preloaded), // Mission Control Module
            new ModuleInfo(typeof(Mobile.Video.Module), ModuleInitializationMode.Preloaded), // Media Module
            new ModuleInfo(typeof(Mobile.AccessControl.Module), ModuleInitializationMode.Preloaded), // Access Control Module
            new ModuleInfo(typeof(Mobile.Maps.Module), ModuleInitializationMode.Preloaded), // Maps Module
            new ModuleInfo(typeof(Mobile.AutoVu.Module), ModuleInitializationMode.Preloaded), // AutoVu Module
            new ModuleInfo(typeof(Mobile.Correlation.Module), ModuleInitializationMode.Preloaded), // Correlation Source
            new ModuleInfo(typeof(Mobile.IntrusionDetection.Module), ModuleInitializationMode.Preloaded), // Intrusion Detection Module.
            new ModuleInfo(typeof(Mobile.Sipelia.Module), ModuleInitializationMode.Preloaded), // SIP phone module
            new ModuleInfo(typeof(Mobile.AlprImageManager.Module), ModuleInitializationMode.Preloaded), // ALPR Image Manager Module.
      ];
   }
}
