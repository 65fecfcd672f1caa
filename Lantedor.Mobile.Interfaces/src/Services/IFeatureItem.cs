/*
 * Change-notifying feature entry holding an integer and a string identifier, the version that
 * introduced it, a name, a date, a description and a new flag.
 */
using System.ComponentModel;

namespace Lantedor.Mobile.Interfaces.Services;
public interface IFeatureItem : INotifyPropertyChanged
{
    int UniqueId { get; set; }

    string IntroducedInVersion { get; set; }

    string FeatureName { get; set; }

    DateTime Date { get; set; }

    string Description { get; set; }

    bool IsNew { get; set; }

    string FeatureId { get; set; }
}
