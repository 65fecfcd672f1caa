/*
 * Tracks which features listed in an embedded JSON resource are new to the user, and whether a
 * What's New entry and its badge should be shown. When the workspace raises ModulesLoaded, the
 * service reads the file and drops entries whose feature flag is off. For each remaining entry it
 * takes the IsNew state from the copy in persistent settings, then refills an observable
 * collection. Any change to that collection or to one of its items writes a localized snapshot
 * back to persistent settings. Availability is recomputed after every sync from the environment
 * and a role setting, and events report changes to availability or to the badge state.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reflection;
using Lantedor.Client;
using Lantedor.Mobile.Application.PersistentSettings;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Environments;
using Lantedor.Mobile.Core.Services.FeatureFlags;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Interfaces.Services.Role;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Workspace;
using Microsoft.Extensions.Logging;
using static Lantedor.Mobile.Application.Pages.Pages;

namespace Lantedor.Mobile.Application.Services;

internal sealed class NewFeatureAwarenessService : INewFeatureAwarenessService, IDisposable
{
	#region Fields

	/// <summary>
	/// Role advanced-setting key; when it holds true, SetIsWhatsNewFeatureAvailable turns
	/// availability off.
	/// </summary>
	internal const string WhatsNewAdvancedSettingKey = "HideWhatsNew";
	/// <summary>
	/// Matched against the end of manifest resource names, so exactly one embedded resource may end
	/// with this name.
	/// </summary>
	private const string JsonFile = "NewFeatureVersions.json";

	private readonly IApplicationPersistentSettings _applicationPersistentSettings;
	private readonly IRoleAdvancedSettingsService _roleAdvancedSettingsService;
	private readonly INavigationService _navigationService;
	private readonly IResourcesProviderService _resourcesProviderService; 
	private readonly ISerializationService _serializationService;
	private readonly ILogger _logger;
	private readonly IFeatureFlagService _featureFlagService;
	private readonly IWorkspace _workspace;

	private bool _isWhatsNewFeatureAvailable;
	/// <summary>
	/// Fixed at construction from the environment; when true, What's New stays unavailable whatever
	/// the role setting says.
	/// </summary>
	private readonly bool _shouldNeverShowWhatsNew;

	/// <summary>
	/// Holds the items built by SynchronizeFeatureVersions, with unlocalized name and description
	/// keys. Its CollectionChanged handler persists every add, remove and clear.
	/// </summary>
	private readonly ObservableCollection<IFeatureItem> _featureItems = new ObservableCollection<IFeatureItem>();
	#endregion

	#region Events

	public event EventHandler<bool>? WhatsNewAvailabilityChanged;
	public event EventHandler<bool>? WhatsNewBadgeAvailabilityChanged;

	#endregion

	#region Properties

	/// <summary>
	/// Builds a new set on every read and translates the name and description through the resource
	/// provider. Edits to the returned items therefore neither reach _featureItems nor trigger
	/// persistence.
	/// </summary>
	public ISet<IFeatureItem> FeatureItems => _featureItems.Select(feature =>
																  new FeatureItem
																  {
																	  Date = feature.Date,
																	  FeatureName = _resourcesProviderService.GetString(feature.FeatureName),
																	  Description = _resourcesProviderService.GetString(feature.Description),
																	  UniqueId = feature.UniqueId,
																	  IntroducedInVersion = feature.IntroducedInVersion,
																	  IsNew = feature.IsNew
																  }).ToHashSet<IFeatureItem>();

	public bool NeverShowWhatsNewBadgeAgain
	{
		get => _applicationPersistentSettings.NeverShowWhatsNewBadgeAgain;
		set
		{
			// The event fires only on a real change, and it carries the recomputed badge state
			// rather than the new value.
			if (value == _applicationPersistentSettings.NeverShowWhatsNewBadgeAgain)
			{
				return;
			}

			_applicationPersistentSettings.NeverShowWhatsNewBadgeAgain = value;
			WhatsNewBadgeAvailabilityChanged?.Invoke(this, IsWhatsNewBadgeAvailable);
		}
	}

	public bool NeverShowWhatsNewBadgeAgainEnforced => _applicationPersistentSettings.NeverShowWhatsNewBadgeAgainEnforced;

	public bool IsWhatsNewFeatureAvailable
	{
		get => _isWhatsNewFeatureAvailable;
		private set
		{
			if (value == _isWhatsNewFeatureAvailable)
			{
				return;
			}

			_isWhatsNewFeatureAvailable = value;
			// Both events fire, because the badge state depends on availability.
			WhatsNewAvailabilityChanged?.Invoke(this, IsWhatsNewFeatureAvailable);
			WhatsNewBadgeAvailabilityChanged?.Invoke(this, IsWhatsNewBadgeAvailable);
		}
	}

	public bool UserHasSeenNewFeatures
	{
		get => _applicationPersistentSettings.UserHasSeenNewFeatures;
		private set
		{
			if (value == _applicationPersistentSettings.UserHasSeenNewFeatures)
			{
				return;
			}

			_applicationPersistentSettings.UserHasSeenNewFeatures = value;
			WhatsNewBadgeAvailabilityChanged?.Invoke(this, IsWhatsNewBadgeAvailable);
		}
	}

	/// <summary>
	/// Example: available is true, the user has not opted out, and the popup has not yet been seen
	/// since new ids arrived, so the badge shows; any one of these flipping hides it.
	/// </summary>
	public bool IsWhatsNewBadgeAvailable => IsWhatsNewFeatureAvailable && !NeverShowWhatsNewBadgeAgain && !UserHasSeenNewFeatures;

	#endregion

	#region Constructors

	public NewFeatureAwarenessService(IApplicationPersistentSettings applicationPersistentSettings,
	                                  IRoleAdvancedSettingsService roleAdvancedSettingsService,
	                                  INavigationService navigationService,
	                                  ISerializationService serializationService,
	                                  ILogger<NewFeatureAwarenessService> logger,
	                                  IWorkspace workspace,
	                                  IEnvironmentService environmentService, 
	                                  IFeatureFlagService featureFlagService,
	                                  IResourcesProviderService resourcesProviderService)
	{
		_applicationPersistentSettings = applicationPersistentSettings;
		_roleAdvancedSettingsService = roleAdvancedSettingsService;
		_serializationService = serializationService;
		_navigationService = navigationService;
		_logger = logger;
		_workspace = workspace;
		_resourcesProviderService = resourcesProviderService;
		_featureFlagService = featureFlagService;

		_shouldNeverShowWhatsNew = environmentService.IsHorizonEnvironmentActive();

		// The handler is attached before any sync, so the first fill of the collection is
		// persisted.
		_featureItems.CollectionChanged += OnFeatureItemsChanged;

		// Syncing waits for this event; until it fires, the collection is empty and
		// IsWhatsNewFeatureAvailable stays false.
		_workspace.ModulesLoaded += OnWorkspaceModulesLoaded;
	}

	#endregion

	#region Methods
	private void OnWorkspaceModulesLoaded(object? sender, EventArgs e)
	{
		SynchronizeFeatureVersions();
	}

	private string ReadFileText(string fileName)
	{
		var assembly = Assembly.GetAssembly(typeof(Resources.Language))!;
		// Single throws when no resource name, or more than one, ends with the file name;
		// SynchronizeFeatureVersions catches and logs that exception.
		var resourceId = assembly.GetManifestResourceNames().Single(str => str.EndsWith(fileName));
		using var stream = assembly.GetManifestResourceStream(resourceId);
		var fileContent = string.Empty;

		// A null stream leaves the result as an empty string instead of throwing here.
		if (stream != null)
		{
			using var reader = new StreamReader(stream);
			fileContent = reader.ReadToEnd();
		}

		return fileContent;
	}

	private void SynchronizeFeatureVersions()
	{
		try
		{
			var json = ReadFileText(JsonFile);

			// A null result is not checked here; the foreach below would then throw, and the catch
			// logs it.
			var availableFeatures = _serializationService.DeserializeObject<ObservableRangeCollection<FeatureItem>>(json, SerializationFormat.Json)!;
			var featureItemsToAdd = new HashSet<IFeatureItem>();

			var areThereNewFeatures = false;

			foreach (var jsonFeature in availableFeatures)
			{
				var featureFlag = new FeatureFlag(jsonFeature.FeatureId);
				// Entries with a blank FeatureId are always kept; the others are kept only when
				// their flag is enabled.
				if (!string.IsNullOrWhiteSpace(jsonFeature.FeatureId) && !_featureFlagService.IsFlagEnabled(featureFlag))
				{
					continue;
				}

				// Items start as new, and a stored copy with the same UniqueId overrides that
				// below.
				var featureItem = new FeatureItem
								  {
									  FeatureName = jsonFeature.FeatureName,
									  Description = jsonFeature.Description,
									  Date = jsonFeature.Date,
									  UniqueId = jsonFeature.UniqueId,
									  IntroducedInVersion = jsonFeature.IntroducedInVersion,
									  IsNew = true
								  };

				// Matching on UniqueId carries the user's IsNew state across launches; an id
				// absent from storage counts as a newly shipped feature.
				var storedFeature = _applicationPersistentSettings.FeatureItems.FirstOrDefault(storedFeature => storedFeature.UniqueId == jsonFeature.UniqueId);

				if (storedFeature != null)
				{
					featureItem.IsNew = storedFeature.IsNew;
				}
				else
				{
					areThereNewFeatures = true;
				}

				// With this subscription, toggling IsNew through SetFeatureIsNew is written to
				// persistent settings.
				featureItem.PropertyChanged += OnFeatureItemChanged;

				featureItemsToAdd.Add(featureItem);
			}

			// Example: stored ids {1,2} and JSON ids {1,2,3}: id 3 is unseen, so the badge comes
			// back. An empty filtered list marks everything seen, and otherwise the flag is left
			// as it was.
			if (areThereNewFeatures)
			{
				UserHasSeenNewFeatures = false;
			}
			else if (featureItemsToAdd.Count == 0)
			{
				UserHasSeenNewFeatures = true;
			}

			// Clear and each Add raise CollectionChanged, so settings are rewritten several times;
			// the last write holds the full list.
			_featureItems.Clear();
			featureItemsToAdd.ForEach(_featureItems.Add);
		}
		catch (Exception exception)
		{
			_logger.LogError(exception, "Error occurred while synchronizing new feature versions");
		}

		// Runs even after a failed sync, so availability never depends on the file loading.
		SetIsWhatsNewFeatureAvailable();

	}

	private void SetIsWhatsNewFeatureAvailable()
	{
		// The role setting can only narrow the result. Example: the environment allows it but
		// hideWhatsNew is true, so the result is false; a missing key keeps the environment's
		// answer.
		var isWhatsNewAllowed = !_shouldNeverShowWhatsNew;

		if (_roleAdvancedSettingsService.TryGetValue(WhatsNewAdvancedSettingKey, out bool hideWhatsNew))
		{
			isWhatsNewAllowed = isWhatsNewAllowed && !hideWhatsNew;
		}

		IsWhatsNewFeatureAvailable = isWhatsNewAllowed;
	}

	private void OnFeatureItemChanged(object? sender, PropertyChangedEventArgs e)
	{
		// Writes the whole localized set on any item property change, not just IsNew.
		_applicationPersistentSettings.FeatureItems = FeatureItems;
	}

	private void OnFeatureItemsChanged(object? sender, NotifyCollectionChangedEventArgs e)
	{
		_applicationPersistentSettings.FeatureItems = FeatureItems;
	}

	public void SetFeatureIsNew(int featureItemVersionId, bool isFeatureNew)
	{
		// Looks the item up by UniqueId; an unknown id is ignored.
		var featureItem = _featureItems.FirstOrDefault(featureItem => featureItem.UniqueId == featureItemVersionId);
		if (featureItem != null)
		{
			featureItem.IsNew = isFeatureNew;
		}
	}

	public async Task ShowNewFeaturesAsync()
	{
		try
		{
			await _navigationService.NavigateAsync(WhatsNewPopupSettings.Id);
			// Reached only if navigation completes without throwing, so a failed navigation leaves
			// the badge visible.
			UserHasSeenNewFeatures = true;
		}
		catch (Exception e)
		{
			_logger.LogError(e, "Error while navigating to the feature page");
		}
	}

	public void Dispose()
	{
		// Handlers are detached before Clear, so disposing does not overwrite persistent settings
		// with an empty set.
		foreach (var featureItem in _featureItems)
		{
			featureItem.PropertyChanged -= OnFeatureItemChanged;
		}

		_featureItems.CollectionChanged -= OnFeatureItemsChanged;
		_featureItems.Clear();

		_workspace.ModulesLoaded -= OnWorkspaceModulesLoaded;
	}

	#endregion

}
