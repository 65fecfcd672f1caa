using static Lantedor.Sdk.Rest.Client.Client.Model.PluginRoleEntity;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Sdk.Rest.Client.Role.CodeGeneration;
using Newtonsoft.Json.Linq;
using System;

namespace Lantedor.Sdk.Rest.Client.Role.Config
{
    /// <summary>
    /// Represents the Feature Descriptors a Feature should expose.
    /// </summary>
    public class FeatureDescriptor : RestParameter
    {
        /// <summary>
        /// Id (unique) of this Feature.
        /// </summary>
        [RestParameterProperty(true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Version (unique) of this Feature.
        /// </summary>
        [RestParameterProperty(true)]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the Version.
        /// </summary>
        public Version VersionObj
        {
            get
            {
                // Version strings that System.Version cannot parse (null, empty, or another
                // format) throw here and are handled by the fallback below.
                try
                {
                    return new Version(this.Version);
                }
                catch (Exception)
                {
                    // The fallback parses the same string through RestVersion and rebuilds a
                    // System.Version from its four parts, so the getter returns a value for
                    // formats System.Version rejects.
                    RestVersion v = new RestVersion();
                    v.LoadFields(this.Version);

                    return new Version(v.Major, v.Minor, v.Build, v.Revision);
                }
            }
            set
            {
                // A null value throws here, so a descriptor can only hold a null Version string
                // through the Version property or FromJObject.
                this.Version = value.ToString();
            }
        }

        /// <summary>
        /// Name (unique) of this Feature.
        /// </summary>
        [RestParameterProperty(true)]
        public string Name { get; set; }

        /// <summary>
        /// Description (optional) of this Feature.
        /// </summary>
        [RestParameterProperty(true)]
        public string Description { get; set; }

        /// <summary>
        /// Category (optional) of this Feature.
        /// </summary>
        [RestParameterProperty(true)]
        public string Category { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Feature should be General Availability.
        /// </summary>
        [RestParameterProperty(true)]
        public bool GeneralAvailability { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the Feature should be enabled by default or not.
        /// </summary>
        [RestParameterProperty(true)]
        public bool EnabledByDefault { get; set; }

        /// <summary>
        /// Empty Constructor.
        /// </summary>
        public FeatureDescriptor()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="id">Id of the feature.</param>
        /// <param name="version">Version of the feature.</param>
        /// <param name="name">Name of the feature.</param>
        /// <param name="description">Description of the feature.</param>
        public FeatureDescriptor(Guid id, Version version, string name, string description)
        {
            this.Id = id;
            this.VersionObj = version;
            this.Name = name;
            this.Description = description;
        }

        /// <summary>
        /// Loads a Feature Descriptor from the Rest JSON body.
        /// </summary>
        /// <param name="jObject">The object to read.</param>
        /// <returns>Feature Descriptor based on the Json object.</returns>
        public static FeatureDescriptor FromJObject(JObject jObject)
        {
            // Missing or unreadable fields fall back to Guid.Empty for Id and false for both
            // flags; string fields are left as the lookup returns them.
            return new FeatureDescriptor
            {
                Id = NewtonsoftExtensions.SelectGuidToken(jObject, "Id") ?? default(Guid),
                Name = jObject.SelectStringToken("Name"),
                Description = jObject.SelectStringToken("Description"),
                Version = jObject.SelectStringToken("Version"),
                GeneralAvailability = NewtonsoftExtensions.SelectBoolToken(jObject, "GeneralAvailability") ?? false,
                EnabledByDefault = NewtonsoftExtensions.SelectBoolToken(jObject, "EnabledByDefault") ?? false,
            };
        }

        /// <summary>
        /// Loads the descriptor to a JObject.
        /// </summary>
        /// <returns>JObject representing the feature descriptor.</returns>
        public JObject ToJObject()
        {
            // Property names match the ones FromJObject reads, so a descriptor written here can be
            // read back, except Category, which is neither written nor read.
            return new JObject
            {
                { "Id", Id },
                { "Name", Name },
                { "Description", Description },
                { "Version", Version },
                { "GeneralAvailability", GeneralAvailability },
                { "EnabledByDefault", EnabledByDefault },
            };
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            // Only Name and Id appear, for example "Feature Sample
            // (00000000-0000-0000-0000-000000000000)".
            return $"Feature {Name} ({Id})";
        }
    }
}
