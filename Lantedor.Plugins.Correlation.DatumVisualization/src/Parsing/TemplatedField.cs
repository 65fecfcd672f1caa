/*
 * Represents one display field parsed from a template string, and turns a datum's property
 * dictionary into the matching field value object. Construction parses the tag header through
 * TagParser, keeps the remaining expression, and records any EXT(name) reference as the extended
 * key. EvaluateString resolves the expression to text in one of three ways: as a literal, as a
 * dictionary lookup or as an evaluated expression. ProcessFieldValue then wraps that text in the
 * field object for the control type. When an extended key is present, most field objects are
 * created without content and carry only the key.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.RegularExpressions;
using Lantedor.Plugins.Correlation.DatumVisualization.Contracts;
using Lantedor.Plugins.Correlation.Models;
using Newtonsoft.Json.Linq;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Parsing
{
    public sealed class TemplatedField<TImageOutput>
    {
        /// <summary>
        /// Captures the name inside EXT(...), optionally wrapped in single or double quotes; the
        /// character class also accepts '|' as a quote. For example, EXT("plate") gives "plate" and
        /// EXT() gives an empty name.
        /// </summary>
        private static readonly Regex CaptureExtendedKey = new Regex("EXT\\([\\\"|']?(?'name'\\w*)[\\\"|']?\\)", RegexOptions.Compiled);

        public FieldTemplateType TemplateType { get; }
        public string Expression { get; }
        public string Flags { get; }
        public string Key { get; }
        public FieldType FieldType { get; }

        public string ExtendedKey { get; set; }
        public Func<string, TImageOutput> ImageBuilder { get; }

        /// <summary>
        /// True only when EXT(...) captured a non-blank name, so EXT() yields an empty key and
        /// counts as not extended.
        /// </summary>
        public bool IsExtendedField => !string.IsNullOrWhiteSpace(ExtendedKey);

        /// <summary>
        /// When the header parse fails, the whole raw string, tag included, becomes a String
        /// expression shown as Text.
        /// </summary>
        public TemplatedField(string key, string raw, Func<string, TImageOutput> imageBuilder)
        {
            Key = key;
            ImageBuilder = imageBuilder;
            if (TagParser.TryParseTemplateAndFieldType(raw, out var template, out var fi, out var flags, out var val))
            {
                TemplateType = template;
                Expression = val;
                Flags = flags;
                FieldType = fi;
            }
            else
            {
                TemplateType = FieldTemplateType.String;
                Expression = raw;
                Flags = string.Empty;
                FieldType = FieldType.Text;
            }

            string extendedKey = null;
            if (!string.IsNullOrEmpty(Expression))
            {
                int l = Expression.IndexOf('(');
                int r = Expression.LastIndexOf(')');
                // This quick check needs '(' at index 2 or later and a ')' after it before running
                // the regex. "EXT('a')" has '(' at 3 and ')' at 7, so it passes.
                if (l > 1 && r > l)
                {
                    var lookup = TemplatedField<TImageOutput>.CaptureExtendedKey.Match(Expression);
                    if (lookup.Success)
                    {
                        extendedKey = lookup.Groups["name"].Value;
                    }
                }
            }

            ExtendedKey = extendedKey;
        }

        public static TemplatedField<TImageOutput> Construct(string key, string raw, Func<string, TImageOutput> imageBuilder)
        {
            return new TemplatedField<TImageOutput>(key, raw, imageBuilder);
        }

        /// <summary>
        /// Expression templates go through ExpressionHelper.TryEvaluate. Property templates look
        /// the expression up as a dictionary key, where a null value gives null text but still
        /// succeeds. String templates return the expression unchanged. On failure, evaluated keeps
        /// the raw expression.
        /// </summary>
        public bool EvaluateString(IDictionary<string, object> dictionary, out string evaluated)
        {
            evaluated = this.Expression;
            switch (this.TemplateType)
            {
                case FieldTemplateType.Expression:
                    if (ExpressionHelper.TryEvaluate(this.Expression, dictionary, this.Expression, out string result))
                    {
                        evaluated = result;
                        return true;
                    }
                    return false;
                case FieldTemplateType.Property:
                    if (dictionary != null && dictionary.TryGetValue(this.Expression, out var val))
                    {
                        evaluated = val?.ToString();
                        return true;
                    }
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Returns false with a null field when evaluation fails. Otherwise every field is labelled
        /// with the field key. When an extended key is set, the Text, Image, Link, Clipboard,
        /// WebView, SoundPlayer and Barcode fields are left without content.
        /// </summary>
        public bool ProcessFieldValue(IDictionary<string, object> dictionary, out  DatumFieldValue fieldValue)
        {
            fieldValue = null;

            if (this.EvaluateString(dictionary, out var simpleValue))
            {
                switch (this.FieldType)
                {
                    case FieldType.Text:
                        fieldValue = new DatumTextField() { Display = this.Key, ExtendedKey = ExtendedKey };
                        if(string.IsNullOrWhiteSpace(ExtendedKey))
                            ((DatumTextField)fieldValue).Text = simpleValue;
                        break;
                    case FieldType.Image:
                        fieldValue = new DatumImageField<TImageOutput>() { Display = this.Key, ExtendedKey = ExtendedKey };
                        if (string.IsNullOrWhiteSpace(ExtendedKey))
                        {
                            // The image builder runs only when a builder exists and the value is
                            // non-blank. Otherwise the image is the type's default.
                            if (ImageBuilder != null && !string.IsNullOrWhiteSpace(simpleValue))
                            ((DatumImageField<TImageOutput>)fieldValue).Image = ImageBuilder(simpleValue);
                        else
                            ((DatumImageField<TImageOutput>)fieldValue).Image = default(TImageOutput);
                        }

                            break;
                    case FieldType.Link:
                        fieldValue = new DatumLinkField() { Display = this.Key, ExtendedKey = ExtendedKey };
                        if (string.IsNullOrWhiteSpace(ExtendedKey))
                            ((DatumLinkField)fieldValue).LinkPath = simpleValue;
                        break;
                    case FieldType.Clipboard:
                        fieldValue = new DatumClipboardField() { Display = this.Key, ExtendedKey = ExtendedKey };
                        if (string.IsNullOrWhiteSpace(ExtendedKey))
                            ((DatumClipboardField)fieldValue).LinkPath = simpleValue;
                        break;
                    case FieldType.WebView:
                        fieldValue = new DatumWebViewField() { Display = this.Key, ExtendedKey = ExtendedKey };
                        if (string.IsNullOrWhiteSpace(ExtendedKey))
                            ((DatumWebViewField)fieldValue).Uri = simpleValue;
                        break;
                    case FieldType.SoundPlayer:
                        fieldValue = new DatumSoundPlayerField() { Display = this.Key, ExtendedKey = ExtendedKey };
                        if (string.IsNullOrWhiteSpace(ExtendedKey))
                            ((DatumSoundPlayerField)fieldValue).Uri = simpleValue;
                        break;
                    case FieldType.Entity:
                        fieldValue = new DatumEntityField() { Display = this.Key, ExtendedKey = ExtendedKey};
                        // Entity fields need a GUID value. The flags pick Name or Description,
                        // defaulting to Name. A missing or malformed GUID swaps in an empty text
                        // field instead.
                        if (!string.IsNullOrEmpty(simpleValue) && Guid.TryParse(simpleValue, out Guid entityGuid))
                        {
                            ((DatumEntityField)fieldValue).Entity = entityGuid;
                            ((DatumEntityField)fieldValue).Field = TryParseEntityField(this.Flags, out EntityField field) ? field : EntityField.Name;
                            ((DatumEntityField)fieldValue).IsLoaded = true;
                        }
                        else
                        {
                            fieldValue = new DatumTextField() { Display = this.Key, ExtendedKey = ExtendedKey};
                            ((DatumTextField)fieldValue).Text = "";
                        }
                        break;
                    case FieldType.EntityIcon:
                        // The icon field itself gets no extended key. A missing or malformed GUID
                        // swaps in an empty text field.
                        fieldValue = new DatumEntityIconField<TImageOutput>() { Display = this.Key };
                        if (!string.IsNullOrEmpty(simpleValue) && Guid.TryParse(simpleValue, out Guid iconEntityGuid))
                        {
                            ((DatumEntityIconField<TImageOutput>)fieldValue).Entity = iconEntityGuid;
                            ((DatumEntityIconField<TImageOutput>)fieldValue).IsLoaded = true;
                        }
                        else
                        {
                            fieldValue = new DatumTextField() { Display = this.Key, ExtendedKey = ExtendedKey};
                            ((DatumTextField)fieldValue).Text = "";
                        }
                        break;
                    case FieldType.Barcode:
                        fieldValue = new DatumBarcodeField { Display = this.Key, ExtendedKey = ExtendedKey };
                        if (string.IsNullOrWhiteSpace(ExtendedKey))
                            ((DatumBarcodeField)fieldValue).Text = simpleValue;

                        break;
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Compares case-insensitively. Null, empty or other flags report false with Name.
        /// </summary>
        internal static bool TryParseEntityField(string fieldString, out EntityField field)
        {
            field = EntityField.Name;
            if (string.Equals(fieldString, "Name", StringComparison.OrdinalIgnoreCase))
            {
                field = EntityField.Name;
                return true;
            }
            if (string.Equals(fieldString, "Description", StringComparison.OrdinalIgnoreCase))
            {
                field = EntityField.Description;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wraps a raw dictionary entry as a text field labelled by its key; a null value gives
        /// null text.
        /// </summary>
        internal static DatumFieldValue ConvertItem(KeyValuePair<string, object> kv)
        {
            return new DatumTextField { Display = kv.Key, Text = kv.Value?.ToString() };
        }
    }
}
