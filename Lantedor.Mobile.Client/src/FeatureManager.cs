/*
 * Keeps a local cache of feature versions and enabled feature ids for the mobile client, filled
 * from the server's feature list and updated after register and unregister calls succeed.
 * LoadFeaturesAsync, AreAllFeaturesRegisteredAsync, RegisterFeatures and UnregisterFeature do
 * their work as items on the shared TaskQueue, while IsEnabled and the AllFeatures and
 * EnabledFeatures getters read the collections directly. GetAvailableFeatures, GetFeature and
 * GetAvailableFeaturesToString query the server without touching the cache. LoadFeatures rebuilds
 * the whole cache, so it discards any versions recorded earlier by RegisterFeatures.
 */
using Lantedor.Mobile.Interface;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;
using Lantedor.Sdk.Rest.Client.Role.Config;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Lantedor.Mobile.Client
{
    /// <summary>
    /// Allows the overriding of plugin registration for third-party extensions.
    /// We will keep track of features and their version.
    /// </summary>
    public sealed class FeatureManager : IFeatureManager
    {
        /// <summary>
        /// Cached version per feature id; LoadFeatures keeps the first version seen for an id,
        /// while RegisterFeatures overwrites it.
        /// </summary>
        private readonly Dictionary<Guid, Version> _allFeatures = new Dictionary<Guid, Version>();
        /// <summary>
        /// Kept free of duplicates by a Contains check before each Add.
        /// </summary>
        private readonly List<Guid> _enabledFeatures = new List<Guid>();

        /// <summary>
        /// Map (Feature Id, Feature Version).
        /// </summary>
        public IReadOnlyDictionary<Guid, Version> AllFeatures => new ReadOnlyDictionary<Guid, Version>(_allFeatures);

        /// <summary>
        /// Enabled Feature ID.
        /// </summary>
        public ReadOnlyCollection<Guid> EnabledFeatures => new ReadOnlyCollection<Guid>(_enabledFeatures);

        /// <summary>
        /// Only used for legacy plugins (e1.8).
        /// </summary>
        public bool FeaturesLoaded { get; private set; }

        private readonly ISecurityCenterClient _client;
        /// <summary>
        /// Shared by the cache-changing methods; each passes a lambda returning a Task, and
        /// awaiting Enqueue yields that Task's result.
        /// </summary>
        private readonly TaskQueue _queueFeature = new TaskQueue();

        internal FeatureManager(ISecurityCenterClient scClient)
        {
            _client = scClient;
        }

        /// <summary>
        /// Method for e1.8 SC legacy.
        /// </summary>
        public Task LoadFeaturesAsync()
        {
            // The fetch and the reload run inside one queued item, so the cache is replaced only
            // once the server answer is in.
            return _queueFeature.Enqueue(async () =>
            {
                var allFeatures = await GetAvailableFeatureIds().ConfigureAwait(false);
                // A null list means the request did not return OK; the cache and FeaturesLoaded
                // stay as they were.
                if (allFeatures != null)
                {
                    LoadFeatures(allFeatures);
                }
            });
        }

        /// <summary>
        /// Feature loader for load features that allows native injections.
        /// </summary>
        /// <param name="mobileFeatures">A list of mobile features.</param>
        public void LoadFeatures(List<Feature> mobileFeatures)
        {
            // Both collections are emptied first, so an empty input list leaves no cached features
            // but still sets FeaturesLoaded.
            _allFeatures.Clear();
            _enabledFeatures.Clear();

            foreach (var feature in mobileFeatures)
            {
                var id = feature.Descriptor.Id;
                // For a duplicate id only the first entry's version is stored, though its enabled
                // flag is still applied below.
                if (!_allFeatures.ContainsKey(id))
                {
                    Version version;
                    // A plain string such as "2.1.0" parses directly; anything else goes through
                    // Newtonsoft deserialization of the same string, and an exception there ends
                    // the whole load.
                    if (!Version.TryParse(feature.Descriptor.Version, out version))
                        version = JsonConvert.DeserializeObject<Version>(feature.Descriptor.Version);

                    _allFeatures.Add(id, version);
                }

                var descriptor = feature.Descriptor;
                if (descriptor != null)
                {
                    // Entries are applied in order, so a later entry wins: id A enabled and then
                    // listed as disabled ends up absent from the list.
                    if (feature.Enabled)
                    {
                        if (!_enabledFeatures.Contains(descriptor.Id))
                        {
                            _enabledFeatures.Add(descriptor.Id);
                        }
                    }
                    else
                    {
                        _enabledFeatures.Remove(descriptor.Id);
                    }
                }
            }

            FeaturesLoaded = true;
        }

        /// <summary>
        /// Can be used to check that all required plugins are correctly registered.
        /// </summary>
        public async Task<bool> AreAllFeaturesRegisteredAsync(List<FeatureDescriptor> featureDescriptors)
        {
            // Every descriptor must be cached with a version at least as high as required; an
            // empty list yields true.
            var result = await _queueFeature.Enqueue(() =>
            {
                foreach (var featureDescriptor in featureDescriptors)
                {
                    if (_allFeatures.TryGetValue(featureDescriptor.Id, out var currentPluginVersion))
                    {
                        Version version;
                        if (!Version.TryParse(featureDescriptor.Version, out version))
                            version = JsonConvert.DeserializeObject<Version>(featureDescriptor.Version);

                        // Example: cached 2.1 and required 2.0 passes; required 2.2 fails.
                        if (currentPluginVersion >= version)
                        {
                            continue;
                        }
                    }
                    // Reached for a missing id or a cached version that is too low, stopping at
                    // the first such descriptor.
                    return Task.FromResult(false);
                }

                // If we reach these line means that we where able to find all
                // the required plugins.
                return Task.FromResult(true);
            });

            return result;
        }

        /// <summary>
        /// Check if a feature is enabled, even partially.
        /// </summary>
        public bool IsEnabled(Guid featureId)
        {
            // Runs outside the queue and reflects whatever the last load or registration left.
            return _enabledFeatures.Contains(featureId);
        }

        /// <summary>
        /// Registers a list of feature.
        /// </summary>
        public async Task<IRestResponse> RegisterFeatures(List<FeatureDescriptor> featureDescriptors)
        {
            var response = await _queueFeature.Enqueue(async () =>
            {
                var features = new JArray();
                foreach (var mobileFeatureDescriptor in featureDescriptors)
                {
                    // Only descriptors that are not cached, or cached below the descriptor
                    // version, are sent: cached 1.0 with descriptor 1.1 is sent, cached 1.1 is
                    // skipped.
                    if (_allFeatures.TryGetValue(mobileFeatureDescriptor.Id, out var version))
                    {
                        Version descriptorVersion;
                        if (!Version.TryParse(mobileFeatureDescriptor.Version, out descriptorVersion))
                            descriptorVersion = JsonConvert.DeserializeObject<Version>(mobileFeatureDescriptor.Version);

                        if (version >= descriptorVersion)
                        {
                            continue;
                        }
                    }

                    features.Add(mobileFeatureDescriptor.ToJson());
                }

                // The POST is made even when every descriptor was skipped, with an empty JSON
                // array as the body.
                var result = await _client.Rest.ExecuteRequestAsync("/MobileFeatures", "POST", features.ToString()).ConfigureAwait(false);

                // Optimistically update cached features.
                if (result.StatusCode == HttpStatusCode.OK)
                {
                    // Every descriptor in the input, including those skipped above, has its cached
                    // version set to the descriptor version; cached 2.0 with descriptor 1.0
                    // becomes 1.0.
                    foreach (var mobileFeatureDescriptor in featureDescriptors)
                    {
                        Version descriptorVersion;
                        if (!Version.TryParse(mobileFeatureDescriptor.Version, out descriptorVersion))
                            descriptorVersion = JsonConvert.DeserializeObject<Version>(mobileFeatureDescriptor.Version);

                        if (_allFeatures.ContainsKey(mobileFeatureDescriptor.Id))
                        {
                            _allFeatures[mobileFeatureDescriptor.Id] = descriptorVersion;
                        }
                        else
                        {
                            _allFeatures.Add(mobileFeatureDescriptor.Id, descriptorVersion);
                        }

                        // Only EnabledByDefault adds an id; descriptors without it do not remove
                        // an id already enabled.
                        if (mobileFeatureDescriptor.EnabledByDefault)
                        {
                            if (!_enabledFeatures.Contains(mobileFeatureDescriptor.Id))
                            {
                                _enabledFeatures.Add(mobileFeatureDescriptor.Id);
                            }
                        }
                    }
                }

                return result;
            });

            return response;
        }

        /// <summary>
        /// Unregistered a given feature.
        /// </summary>
        public async Task<IRestResponse> UnregisterFeature(Guid featureId)
        {
            var response = await _queueFeature.Enqueue(async () =>
            {
                var result = await _client.Rest.ExecuteRequestAsync($"/MobileFeatures/{featureId}", "DELETE", "").ConfigureAwait(false);

                if (result.StatusCode == HttpStatusCode.OK)
                {
                    // Only the version entry is removed; the id stays in _enabledFeatures, so
                    // IsEnabled keeps returning what it did before until the next LoadFeatures.
                    _allFeatures.Remove(featureId);
                }

                return result;
            });

            return response;
        }

        /// <summary>
        /// Fetches the list of all available features.
        /// </summary>
        /// <param name="scVersion">The version of Security Center, or null if we are running with newer software.</param>
        /// <returns>A `Feature` represents the state of a feature after merging Plugins + Server assets.</returns>
        public async Task<List<Feature>> GetAvailableFeatures(Version scVersion = null)
        {
            var features = new List<Feature>();

            // Without a client or REST connection the result is an empty list rather than null.
            if (_client == null || _client.Rest == null)
            {
                return features;
            }

            // A non-OK status also returns the empty list.
            var response = await _client.Rest.ExecuteRequestAsync("/MobileFeatures/all", "GET", "").ConfigureAwait(false);

            if (response.StatusCode == HttpStatusCode.OK)
            {
                var data = response.GetList();
                foreach (var descriptorJson in data)
                {
                    Feature descriptor;
                    // The null check matters because Version's less-than operator treats null as
                    // lower than any version, so a null scVersion would otherwise take the legacy
                    // path.
                    if (scVersion < Globals.SecurityCenterVersion510 && scVersion != null)
                    {
                        // Backward compatibility with 5.4 line.
                        descriptor = Feature.FromJObject(descriptorJson);
                    }
                    else
                    {
                        // Used when scVersion is null or at least
                        // Globals.SecurityCenterVersion510.
                        descriptor = RestParameter.BuildParam<Feature>(descriptorJson);
                    }
                    features.Add(descriptor);
                }
            }

            return features;
        }

        /// <summary>
        /// Diagnostic, mainly used by the Reporting Service.
        /// </summary>
        public async Task<string> GetAvailableFeaturesToString()
        {
            string info = "";

            // Called with no version, so every item is built through RestParameter.BuildParam.
            var features = await GetAvailableFeatures();
            foreach (var feature in features)
            {
                // Empty or whitespace-only configs print as "None" so each line keeps the same
                // shape.
                var specificConfig = string.IsNullOrWhiteSpace(feature.SpecificConfig) ? "None" : feature.SpecificConfig;
                var serverSpecificConfig = string.IsNullOrWhiteSpace(feature.ServerSpecificConfig) ? "None" : feature.ServerSpecificConfig;
                info += $"Name: {feature.Descriptor.Name}, Enabled: {feature.Enabled}, IsVisible: {feature.IsVisible}, SpecificConfig: {specificConfig}, ServerSpecificConfig: {serverSpecificConfig}\r\n";
            }

            return info;
        }

        /// <summary>
        /// Gets a single mobile feature (+ metadata).
        /// </summary>
        public async Task<Feature> GetFeature(Guid featureId)
        {
            // Any status other than OK returns null instead of throwing.
            var response = await _client.Rest.ExecuteRequestAsync($"/MobileFeatures/{featureId}", "GET", "").ConfigureAwait(false);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                return RestParameter.BuildParam<Feature>(response.Get());
            }
            return null;
        }

        private async Task<List<Feature>> GetAvailableFeatureIds()
        {
            var features = new List<Feature>();
            // Any status other than OK gives null, which LoadFeaturesAsync skips, keeping the
            // cache.
            var response = await _client.Rest.ExecuteRequestAsync("/MobileFeatures", "GET", "").ConfigureAwait(false);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                var data = response.GetList();
                foreach (var id in data)
                {
                    var descriptor = RestParameter.BuildParam<Feature>(id);
                    features.Add(descriptor);
                }
                return features;
            }
            return null;
        }
    }
}
