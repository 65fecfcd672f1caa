using System;
using System.Collections.Generic;
using System.Reflection;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Resources
{
    /// <summary>
    /// Static class used to provide embedded resources to the plugin
    /// </summary>
    public static class ResourcesProvider
    {
        private static readonly Assembly                    ResourcesAssembly;
        private static readonly string                      BaseResourceName;
        private static readonly Dictionary<string, string> s_resourcesNames;

        /// <summary>
        /// Each resource is keyed by its lowercased name with the assembly's "Resources." prefix
        /// removed and inner dots turned into slashes. The last extension is kept, so
        /// "Asm.Resources.Images.Map.png" becomes "images/map.png".
        /// </summary>
        static ResourcesProvider()
        {
            s_resourcesNames  = new Dictionary<string, string>();
            ResourcesAssembly = Assembly.GetExecutingAssembly();
            var assemblyName                = ResourcesAssembly.GetName();
            var manifestResourceNames = ResourcesAssembly.GetManifestResourceNames();

            // Remove from the resource name prefix like CSVM.Resources.Images.Map.png to just Images.Map.png
            BaseResourceName = assemblyName.Name + ".Resources.";
            foreach (var resName in manifestResourceNames)
            {
                //Keep the last part of the resource ".png", ".appmanifest"...
                var key = resName.ToLowerInvariant().Substring(BaseResourceName.Length);
                var extension = string.Empty;
                int index = key.LastIndexOf('.');
                // A key with no dot, or one starting with its only dot, has no extension and keeps
                // its dots as they are.
                if (index > 0)
                {
                    extension = key.Substring(index, key.Length - index);
                    key       = key.Substring(0, index);
                }
                key = key.Replace('.', '/');
                key = key + extension;
                s_resourcesNames.Add(key, resName);
            }
        }

        /// <summary>
        /// Gets list of available embeded resource.
        /// </summary>
        /// <returns></returns>
        public static List<string> GetAvailableResources()
        {
            List<string> items;
            lock (s_resourcesNames)
            {
                items = new List<string>(s_resourcesNames.Keys);
            }
            items.Sort();
            return items;
        }

        /// <summary>
        /// Retrieves an embeded resource as a Byte Array given an key (i.e. "Recorders/AxisCSAPI/Images/logo.png")
        /// </summary>
        /// <param name="key">path of the embeded resource relative to the assembly</param>
        public static byte[] RetrieveImage(string key)
        {
            // Lookups lowercase the key, so callers may use any casing.
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            byte[] buffer = null;
            key = key.ToLowerInvariant();
            // A key with no dot is taken to be a PNG: "images/map" looks up "images/map.png".
            if (!key.Contains("."))
            {
                key += ".png";
            }

            lock (s_resourcesNames)
            {
                if (s_resourcesNames.TryGetValue(key, out var fullName))
                {
                    using (var resStream = ResourcesAssembly.GetManifestResourceStream(fullName))
                    {
                        if (resStream != null)
                        {
                            buffer = new byte[resStream.Length];
                            resStream.Position = 0;
                            resStream.Read(buffer, 0, (int)resStream.Length);
                        }
                    }
                }
            }

            // Null means no resource has this key, or its stream could not be opened.
            return buffer;
        }
    }
}
