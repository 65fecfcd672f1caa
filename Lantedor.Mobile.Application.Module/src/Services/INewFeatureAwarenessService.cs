using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Interfaces.Services;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Provides methods to see if a user should see the new feature badge or not.
/// </summary>
public interface INewFeatureAwarenessService
{
    /// <summary>
    /// Gets the list of feature items.
    /// </summary>
    ISet<IFeatureItem> FeatureItems { get; }

    /// <summary>
    /// Indicates whether the "NeverShowWhatsNewBadgeAgain" value is enforced or not.
    /// </summary>
    bool NeverShowWhatsNewBadgeAgainEnforced { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the badge "new" should be shown in the new features banner.
    /// </summary>
    bool NeverShowWhatsNewBadgeAgain { get; set; }

    /// <summary>
    /// Indicates whether the "What's new" menu item should be shown to the user.
    /// </summary>
    bool IsWhatsNewFeatureAvailable { get; }

    /// <summary>
    /// Indicates whether the "new" badge should be displayed on the "What's new" menu item.
    /// </summary>
    bool IsWhatsNewBadgeAvailable { get; }

    /// <summary>
    /// Show the list of new features to the user.
    /// </summary>
    Task ShowNewFeaturesAsync();

    /// <summary>
    /// Sets if a feature is new or seen by an user.
    /// </summary>
    /// <param name="featureItemVersionId">The feature item version id.</param>
    /// <param name="isFeatureNew">A value indicating if the feature is new.</param>
    void SetFeatureIsNew(int featureItemVersionId, bool isFeatureNew);

    /// <summary>
    /// Occurs when the availability of the "What's new" feature should be refreshed.
    /// </summary>
    event EventHandler<bool> WhatsNewAvailabilityChanged;

    /// <summary>
    /// Occurs when the availability of the "What's new" badge should be refreshed.
    /// </summary>
    event EventHandler<bool> WhatsNewBadgeAvailabilityChanged;
}
