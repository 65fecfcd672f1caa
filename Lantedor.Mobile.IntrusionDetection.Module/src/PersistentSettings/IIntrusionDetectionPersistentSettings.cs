/*
 * Module persistent settings that hold area arming settings as a mutable list of strings,
 * observable through INotifyPropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Mobile.IntrusionDetection.PersistentSettings
{
    public interface IIntrusionDetectionPersistentSettings : IPersistentSettings, INotifyPropertyChanged
    {
        List<string> AreaArmingSettings { get; set; }
    }
}
