/*
 * Keeps the current culture and resolves localized strings and images. The static constructor
 * seeds the culture from the UI culture and finds the default images assembly once. GetImage tries
 * three sources in order: a file, the calling assembly's embedded resources, and then the default
 * images assembly. GetString reads from the resource manager using CurrentCulture.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Lantedor.Resources.Images;
using CommunityToolkit.Diagnostics;
using Lantedor.Resources.Resources;
using Microsoft.Maui.Controls;

namespace Lantedor.Resources
{
    public static class ResourcesProvider
    {
        /// <summary>
        /// Used twice: as a case-insensitive prefix to find the images assembly, and as the prefix
        /// of each default image resource name.
        /// </summary>
        private const string ImageAssemblyName = "Lantedor.Resources.Images";

        public static readonly CultureInfo EnglishCulture = new CultureInfo("en");
        public static readonly CultureInfo FrenchCulture = new CultureInfo("fr");
        public static readonly CultureInfo GermanCulture = new CultureInfo("de");
        public static readonly CultureInfo ItalianCulture = new CultureInfo("it");
        public static readonly CultureInfo TraditionalChineseCulture = new CultureInfo("zh-Hant");

        /// <summary>
        /// Only CurrentCulture writes this after startup, and GetString reads it for every lookup.
        /// </summary>
        private static CultureInfo _currentCulture;


        /// <summary>
        /// Expected image base assembly
        /// </summary>
        private static readonly Assembly BaseImagesAssembly;

        /// <summary>
        /// Current <see cref="CultureInfo"/>
        /// </summary>
        public static CultureInfo CurrentCulture
        {
            get => _currentCulture;
            set
            {
                // Setting the same culture again is ignored, so the thread's UI culture is left
                // alone.
                if (!(Equals(value, _currentCulture)))
                {
                    _currentCulture = value;
                    // Keeps lookups that use the thread's UI culture in step with this provider.
                    CultureInfo.CurrentUICulture = value;
                }
            }
        }

        /// <summary>
        /// Initializes the <see cref="ResourcesProvider"/> class.
        /// </summary>
        static ResourcesProvider()
        {
            _currentCulture = CultureInfo.CurrentUICulture;

            // If the assembly is missing, the Guard throws during type initialization, so any
            // later use of this class also throws.
            BaseImagesAssembly = RetrieveBaseImagesAssembly();
        }

        /// <summary>
        /// Gets the <see cref="ImageSource"/> of an specific key
        /// </summary>
        /// <param name="key">Key of the icon</param>
        /// <returns>image source</returns>
        public static ImageSource GetImage(string key, bool forceUseFiles = false)
        {
            ImageSource imgIcon = null;

            // The key is treated as a file name, and no embedded lookup is done.
            if (forceUseFiles)
            {
                return ImageSource.FromFile(key);
            }

            Assembly callingAssembly = Assembly.GetCallingAssembly();
            AssemblyName assemblyName = callingAssembly.GetName();

            // Callers whose assembly name begins with lantedor.resources skip straight to the
            // default image set.
            if (assemblyName.Name != null && !assemblyName.Name.ToLowerInvariant().StartsWith("lantedor.resources"))
            {
                // For example, key "flag.png" becomes ".resources.flag.png", which matches
                // "App.Resources.Flag.png" because both sides are lowercased.
                string res = $".resources.{key}".ToLowerInvariant();

                string[] resourceNames = callingAssembly.GetManifestResourceNames();
                // If several names end the same way, the first in manifest order wins.
                string match = resourceNames.FirstOrDefault(x => x.ToLowerInvariant().EndsWith(res));
                if (match != null)
                {
                    imgIcon = ImageSource.FromResource(match, callingAssembly);
                    return imgIcon;
                }
            }

            try
            {
                //There should be a "default" set of images for the most commonly used elements (font icons, flags, etc)

                string defaultName = $"{ImageAssemblyName}.{key}";
                // For example, "flag.png" becomes "Lantedor.Resources.Images.flag.png". An
                // exception here leaves the result null.
                imgIcon = ImageSource.FromResource(defaultName, BaseImagesAssembly);
            }
            catch (Exception)
            {
            }

            return imgIcon;
        }


        /// <summary>
        /// Gets the localized resource of the given name.
        /// </summary>
        /// <param name="resourceName">Key of the language resource</param>
        /// <param name="capitalizeFirstLetter">Apply capitalization of resource</param>
        /// <returns>a localized string</returns>
        public static string GetString(string resourceName, bool capitalizeFirstLetter = false)
        {
            if (resourceName == null) throw new ArgumentNullException(nameof(resourceName));
            // Empty or whitespace names throw, and the parameter name is used as the message.
            if (string.IsNullOrWhiteSpace(resourceName)) throw new ArgumentException(nameof(resourceName));

            // A key missing from every culture, including the neutral one, gives null.
            string resource = Resources.Resources.ResourceManager.GetString(resourceName, CurrentCulture);

            if (capitalizeFirstLetter && !string.IsNullOrEmpty(resource))
            {
                // For example, "hello" becomes "Hello".
                resource = char.ToUpper(resource[0]) + resource.Substring(1);
            }

            // A missing key throws instead of returning null.
            Guard.IsNotNull(resource, $"String is null for resource with name {resourceName}");
            return resource;
        }

        /// <summary>
        /// Gets the base images resoruce assembly
        /// </summary>
        private static Assembly RetrieveBaseImagesAssembly()
        {
            // Calling into ImageResourcesInitializer loads its assembly, which the scan below
            // needs in order to find it.
            ImageResourcesInitializer.ForceModuleToLoadIntoAssembly();

            string assemblyName = ImageAssemblyName.ToLowerInvariant();
            // The first loaded assembly whose full name starts with the lowercased prefix is
            // chosen.
            Assembly baseImagesAssembly = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(x => x.FullName.ToLowerInvariant().StartsWith(assemblyName));

            Guard.IsNotNull(baseImagesAssembly, "baseImageAssembly");
            return baseImagesAssembly;
        }
    }
}
