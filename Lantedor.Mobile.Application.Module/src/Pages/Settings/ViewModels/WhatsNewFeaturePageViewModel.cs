/*
 * Holds four properties that describe one new feature. They are filled once from the navigation
 * parameters in InitializeAsync, and their setters are private, so only that method changes them.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Mobile.Application.Pages.Settings.ViewModels;

/// <summary>
/// Shows one new feature: its name as the title, the version that introduced it, when, and what
/// it does.
/// </summary>
public sealed class WhatsNewFeaturePageViewModel : PageViewModelBase
{
    /// <summary>
    /// All four stay null, or default(DateTime) for the date, until InitializeAsync finds a feature
    /// item.
    /// </summary>
    private string _featureName;
    private string _featureIntroducedInVersion;
    private DateTime _newFeatureDate;
    private string _featureDescription;

    public WhatsNewFeaturePageViewModel(INavigationService navigationService, ICommandBuilder commandBuilder)
        : base(navigationService, commandBuilder)
    {
    }

    public string FeatureName
    {
        get => _featureName;
        private set => SetProperty(ref _featureName, value);
    }

    public string FeatureIntroducedInVersion
    {
        get => _featureIntroducedInVersion;
        private set => SetProperty(ref _featureIntroducedInVersion, value);
    }

    public DateTime NewFeatureDate
    {
        get => _newFeatureDate;
        private set => SetProperty(ref _newFeatureDate, value);
    }

    public string FeatureDescription
    {
        get => _featureDescription;
        private set => SetProperty(ref _featureDescription, value);
    }

    /// <inheritdoc />
    public override async Task InitializeAsync(NavigationParameters parameters)
    {
        await base.InitializeAsync(parameters);

        // Only WhatsNewFeatureParameters with a non-null NewFeatureItem match. Other parameters,
        // or a null item, leave every property at its default and raise no error.
        if (parameters is WhatsNewFeatureParameters { NewFeatureItem: { } featureItem })
        {
            // Each assignment goes through SetProperty, so the bound page is notified of the new
            // values.
            FeatureName = featureItem.FeatureName;
            FeatureIntroducedInVersion = featureItem.IntroducedInVersion;
            NewFeatureDate = featureItem.Date;
            FeatureDescription = featureItem.Description;
        }
    }
}
