using System;
using System.Linq;
using Lantedor.Resources.Bindings;
using Lantedor.Resources.Images;
using CommunityToolkit.Diagnostics;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Resources
{
    /// <summary>
    /// Source is the content property, so the key can be given without naming it in markup.
    /// </summary>
    [ContentProperty(nameof(Source))]
    public sealed class ResourceExtension : IMarkupExtension<BindingBase>
    {
        private const string PngExtension = ".png";
        private bool _capitalize;
        private string _key;

        /// <summary>
        /// A single BindingSource is shared by every text binding; each image binding gets its
        /// own BindingSource holding its image.
        /// </summary>
        private static readonly BindingSource BindingSource;
        private static readonly ResourceConverter ResourceConverter;

        /// <summary>
        /// Resource key
        /// </summary>
        public string Source
        {
            get => _key;
            set => _key = value;
        }

        /// <summary>
        /// Capitalizes the string
        /// </summary>
        public bool Capitalize
        {
            get => _capitalize;
            set => _capitalize = value;
        }

        /// <summary>
        /// If the <see cref="Source"/> is an image, this specifies if the resource is in native resources and make use
        /// of <see cref="FileImageSource"/>. If false, make use of <see cref="PngImageSource"/>
        /// </summary>
        public bool UseNativeFiles { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceExtension"/> class.
        /// </summary>
        static ResourceExtension()
        {
            BindingSource = new BindingSource();
            ResourceConverter = new ResourceConverter();

            // The culture is captured once when the type is first used; later culture changes
            // reach it only if something updates BindingSource.
            BindingSource.Culture = ResourcesProvider.CurrentCulture.TwoLetterISOLanguageName;
        }

        BindingBase IMarkupExtension<BindingBase>.ProvideValue(IServiceProvider serviceProvider)
        {
            // Falls back to an empty Binding when no key is set, since this interface must return
            // a BindingBase.
            return ProvideValue(serviceProvider) as BindingBase ?? new Binding();
        }


        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (_key == null)
            {
                return null;
            }

            // Order matters: an image-typed target property wins, then any key ending in ".png",
            // and only otherwise is the key treated as a text resource.
            TypedBinding<BindingSource, ImageSource> imageSourceBinding =
                GetBindingForFileImageSource(serviceProvider, _key);

            //if the imageSourceBinding is not null, use it and return
            if (imageSourceBinding != null)
            {
                return imageSourceBinding;
            }

            TypedBinding<BindingSource, ImageSource> pngImageSourceBinding = GetBindingForPngImageSource(_key);

            if (pngImageSourceBinding != null)
            {
                return pngImageSourceBinding;
            }

            return GetBindingForTextResource(serviceProvider, _key);
        }

        /// <summary>
        /// Gets the image from the resources if the target property is an image source, using native files
        /// when <see cref="UseNativeFiles"/> is <c>true</c>.
        /// </summary>
        private TypedBinding<BindingSource, ImageSource> GetBindingForFileImageSource(IServiceProvider serviceProvider, string key)
        {
            IProvideValueTarget provideValueTarget = serviceProvider?.GetService(typeof(IProvideValueTarget)) as IProvideValueTarget;
            if (provideValueTarget?.TargetProperty is not BindableProperty targetProperty)
            {
                return null;
            }

            if (targetProperty.ReturnType == typeof(FileImageSource) || targetProperty.ReturnType == typeof(ImageSource))
            {
                BindingSource imageBindingSource = new BindingSource();
                imageBindingSource.ImageSource = ResourcesProvider.GetImage(key, UseNativeFiles);

                TypedBinding<BindingSource, ImageSource> binding =
                    new TypedBinding<BindingSource, ImageSource>(bindingSource => new(bindingSource?.ImageSource, true), null, Array.Empty<Tuple<Func<BindingSource, object>, string>>());
                binding.Mode = BindingMode.OneWay;
                binding.Source = imageBindingSource;

                return binding;
            }

            return null;
        }

        /// <summary>
        /// Gets the source from the resource of the PngImageSource.
        /// </summary>
        private TypedBinding<BindingSource, ImageSource> GetBindingForPngImageSource(string key)
        {
            // The check is case-sensitive, so ".PNG" keys fall through to the text path.
            if (!key.EndsWith(PngExtension))
            {
                return null;
            }

            BindingSource imageBindingSource = new BindingSource();
            imageBindingSource.ImageSource = ResourcesProvider.GetImage(key);

            TypedBinding<BindingSource, ImageSource> binding =
                new TypedBinding<BindingSource, ImageSource>(bindingSource => new(bindingSource?.ImageSource, true), null, Array.Empty<Tuple<Func<BindingSource, object>, string>>());
            binding.Mode = BindingMode.OneWay;
            binding.Source = imageBindingSource;

            return binding;
        }

        /// <summary>
        /// Gets the string found in the resource key.
        /// </summary>
        /// <returns>A binding to the resource key</returns>
        private TypedBinding<BindingSource, BindingSource> GetBindingForTextResource(IServiceProvider serviceProvider, string key)
        {
            // This lookup happens at markup load and throws if the key is missing, so a bad key
            // fails early; the value itself is supplied later by the converter.
            string value = ResourcesProvider.GetString(key, false);

            TypedBinding<BindingSource, BindingSource> binding =
                new TypedBinding<BindingSource, BindingSource>(bindingSource => new(bindingSource, true), null, Array.Empty<Tuple<Func<BindingSource, object>, string>>());
            binding.Mode = BindingMode.OneWay;
            binding.Source = BindingSource;
            binding.Converter = ResourceConverter;
            // The converter receives the key and capitalization flag per binding, since the shared
            // source carries no key.
            binding.ConverterParameter = new BindingEntry(key, _capitalize);

            return binding;
        }
    }
}
