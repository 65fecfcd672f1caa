/*
 * Base for the field kinds shown here. Each subclass reports its kind through FieldType, stores
 * its value under the shared Lock, and sets IsLoaded from its internal value setter, which raises
 * Loaded. GetValue reads the value back as an object by switching on FieldType. MigrateTo builds a
 * fresh field of another kind that keeps Display and ExtendedKey. The TImage type argument given
 * to either method must match the one the image fields were created with, or image values are not
 * found.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    public abstract class DatumFieldValue
    {
        /// <summary>
        /// Whether or not the field has loaded
        /// </summary>
        [SuppressMessage("ReSharper", "RedundantNameQualifier")]
        public bool IsLoaded
        {
            get
            {
                lock (Lock) return _loaded;
            }

            internal set
            {
                // Despite its name, wasLoaded records whether the flag changed. It is decided
                // under the lock but acted on after the lock is released, so Loaded handlers run
                // without Lock held.
                var wasLoaded = false;
                lock (Lock)
                {
                    if (_loaded != value)
                        wasLoaded = true;

                    _loaded = value;
                }

                // Loaded fires on any change, including a change from true to false. The value
                // setters shown only ever set true, so a second value set on an already loaded
                // field raises nothing.
                if (wasLoaded)
                    Loaded?.Invoke(this, EventArgs.Empty);
            }
        }

        //private fields
        private bool _loaded;
        /// <summary>
        /// One monitor per field instance, shared with subclass value accessors, guards both the
        /// loaded flag and the stored value.
        /// </summary>
        protected readonly object Lock = new object();

        /// <summary>
        /// Raised when the field has loaded
        /// </summary>
        public event EventHandler Loaded;

        /// <summary>
        /// Display for the field
        /// </summary>
        public string? Display {get; set;}
        public string? ExtendedKey {get; set;}

        public abstract FieldType FieldType { get; }

        /// <summary>
        /// Get a value for this generic field.
        /// </summary>
        public object GetValue<TImage>()
        {
            DatumFieldValue field = this;
            // Dispatch is on the declared FieldType, then the runtime type is checked. If that
            // pattern fails, for example when an image field is queried with a different TImage
            // than it was built with, control breaks out and the string "Unknown" is returned
            // instead of an exception.
            switch (this.FieldType)
            {
                case FieldType.Text:
                {
                    // A matched field whose value was never set returns null here, not "Unknown".
                    if (field is DatumTextField f) return f.Text;
                    break;
                }

                case FieldType.Image:
                {
                    if (field is DatumImageField<TImage> f) return f.Image;
                    break;
                }

                case FieldType.Link:
                {
                    if (field is DatumLinkField f) return f.LinkPath;
                    break;
                }

                case FieldType.Clipboard:
                {
                    if (field is DatumClipboardField f) return f.LinkPath;
                    break;
                }

                case FieldType.WebView:
                {
                    if (field is DatumWebViewField f) return f.Uri;
                    break;
                }

                case FieldType.SoundPlayer:
                {
                    if (field is DatumSoundPlayerField f) return f.Uri;
                    break;
                }

                case FieldType.Entity:
                {
                    if (field is DatumEntityField f) return f.Value;
                    break;
                }

                case FieldType.EntityIcon:
                {
                    if (field is DatumEntityIconField<TImage> f) return f.Image;
                    break;
                }

                case FieldType.Barcode:
                {
                    if (field is DatumBarcodeField f) return f.Text;
                    break;
                }

                default:
                    // Reached only for FieldType values not listed above, such as an undefined
                    // enum value cast from an integer.
                    throw new ArgumentOutOfRangeException();
            }

            return "Unknown";
        }

        // Migrates the field to a new type
        internal DatumFieldValue MigrateTo<TImage>(FieldType newType, object? value = null, Guid? entity = null, EntityField? entityField = null)
        {
            // A null value produces an unloaded field of the new kind, so Loaded will fire on its
            // first value set. Only Display and ExtendedKey are copied; handlers subscribed to
            // this instance are not carried over.
            if (value == null)
            {
                switch (newType)
                {
                    case FieldType.Text:
                        return new DatumTextField {Display = Display, ExtendedKey = ExtendedKey};

                    case FieldType.Image:
                        return new DatumImageField<TImage> {Display = Display, ExtendedKey = ExtendedKey};

                    case FieldType.Link:
                        return new DatumLinkField {Display = Display, ExtendedKey = ExtendedKey};

                    case FieldType.Clipboard:
                        return new DatumClipboardField {Display = Display, ExtendedKey = ExtendedKey};

                    case FieldType.WebView:
                        return new DatumWebViewField {Display = Display, ExtendedKey = ExtendedKey};

                    case FieldType.SoundPlayer:
                        return new DatumSoundPlayerField {Display = Display, ExtendedKey = ExtendedKey};

                    case FieldType.Entity:
                        // Entity and Field fall back to Guid.Empty and the enum's default when not
                        // given. Kinds other than Entity and EntityIcon ignore entity and
                        // entityField.
                        return new DatumEntityField {Display = Display, Entity = entity ?? Guid.Empty, Field = entityField ?? default, ExtendedKey = ExtendedKey};

                    case FieldType.EntityIcon:
                        return new DatumEntityIconField<TImage> {Display = Display, Entity = entity ?? Guid.Empty,ExtendedKey = ExtendedKey};

                    case FieldType.Barcode:
                        return new DatumBarcodeField {Display = Display,  ExtendedKey = ExtendedKey};

                    default:
                        throw new ArgumentOutOfRangeException(nameof(newType), newType, null);
                }
            }

            switch (newType)
            {
                case FieldType.Text:
                    // With a value, the cast must fit the kind: a non-string for a string kind
                    // throws InvalidCastException, and Image and EntityIcon need exactly TImage.
                    // The initializer's value set marks the new field loaded before any caller can
                    // subscribe, so that Loaded event reaches no handlers.
                    return new DatumTextField {Text = (string) value, Display = Display, ExtendedKey = ExtendedKey};

                case FieldType.Image:
                    return new DatumImageField<TImage> {Image = (TImage) value, Display = Display, ExtendedKey = ExtendedKey};

                case FieldType.Link:
                    return new DatumLinkField {LinkPath = (string) value, Display = Display, ExtendedKey = ExtendedKey};

                case FieldType.Clipboard:
                    return new DatumClipboardField {LinkPath = (string) value, Display = Display, ExtendedKey = ExtendedKey};

                case FieldType.WebView:
                    return new DatumWebViewField {Uri = (string) value, Display = Display, ExtendedKey = ExtendedKey};

                case FieldType.SoundPlayer:
                    return new DatumSoundPlayerField {Uri = (string) value, Display = Display, ExtendedKey = ExtendedKey};

                case FieldType.Entity:
                    return new DatumEntityField {Entity = entity ?? Guid.Empty, Value = (string) value, Field = entityField ?? default, Display = Display, ExtendedKey = ExtendedKey};

                case FieldType.EntityIcon:
                    return new DatumEntityIconField<TImage> {Entity = entity ?? Guid.Empty, Image = (TImage) value, Display = Display, ExtendedKey = ExtendedKey};

                case FieldType.Barcode:
                    return new DatumBarcodeField {Text = (string) value, Display = Display, ExtendedKey = ExtendedKey};

                default:
                    throw new ArgumentOutOfRangeException(nameof(newType), newType, null);
            }
        }
    }
}
