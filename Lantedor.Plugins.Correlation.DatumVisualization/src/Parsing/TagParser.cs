/*
 * Splits a raw template string of the form <tag:control:flags>value into four parts: how its text
 * is resolved, which control shows it, its flags and the remaining value. For example,
 * "<Property:Image:x>photoUrl" yields Property, Image, flags "x" and value "photoUrl". Names are
 * matched case-insensitively after trimming. An unknown control name falls back to Text without
 * failing the parse.
 */
using System;
using System.Text.RegularExpressions;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Parsing
{
    public static class TagParser
    {
        /// <summary>
        /// Each header part allows only letters, digits and spaces, and the value runs to the end
        /// of the line. The pattern is not anchored, so any text before the first matching '&lt;'
        /// is dropped.
        /// </summary>
        private static readonly Regex GroupMatchRegex = new Regex("<(?'tag'[ A-Za-z0-9]+)?(:(?'control'[ A-Za-z0-9]+))?(:(?'flags'[ A-Za-z0-9]+))?>(?'value'.*)", RegexOptions.Compiled);

        /// <summary>
        /// Returns false for null or blank input, and for an unknown or empty tag; in that last
        /// case flags and value already hold the parsed parts. Input without a header returns true
        /// as a plain String/Text field whose value is the untrimmed input.
        /// </summary>
        public static bool TryParseTemplateAndFieldType(string input, out FieldTemplateType template, out FieldType controlType, out string flags, out string value)
        {
            template = FieldTemplateType.String;
            controlType = FieldType.Text;
            flags = string.Empty;
            value = input;
            if (string.IsNullOrWhiteSpace(input))
                return false;

            Match m = GroupMatchRegex.Match(input.Trim());
            if (!m.Success)
                return true;

            var t = m.Groups["tag"].Value;
            var c = m.Groups["control"].Value;
            flags = m.Groups["flags"].Value;
            value = m.Groups["value"].Value;

            if (t.TryParseTemplatedFieldType(out template))
            {
                c.TryParseFieldType(out controlType);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only an exact name match succeeds. Anything else reports false and Text.
        /// </summary>
        private static bool TryParseFieldType(this string input, out FieldType field)
        {
            string type = input.Trim().ToLower();

            if (string.Equals(type, "Barcode", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldType.Barcode;
                return true;
            }

            if (string.Equals(type, "Clipboard", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldType.Clipboard;
                return true;
            }

            if (string.Equals(type, "Image", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldType.Image;
                return true;
            }

            if (string.Equals(type, "Link", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldType.Link;
                return true;
            }

            if (string.Equals(type, "SoundPlayer", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldType.SoundPlayer;
                return true;
            }

            if (string.Equals(type, "WebView", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldType.WebView;
                return true;
            }

            if (string.Equals(type, "EntityIcon", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldType.EntityIcon;
                return true;
            }

            if (string.Equals(type, "Entity", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldType.Entity;
                return true;
            }

            if (string.Equals(type, "Text", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldType.Text;
                return true;
            }

            field = FieldType.Text;
            return false;
        }

        /// <summary>
        /// Recognises Expression, Property and String. Anything else, including an empty tag,
        /// reports false and String.
        /// </summary>
        private static bool TryParseTemplatedFieldType(this string input, out FieldTemplateType field)
        {
            string type = input.Trim().ToLower();
            if(string.Equals(type, "Expression", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldTemplateType.Expression;
                return true;
            }
            if (string.Equals(type, "Property", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldTemplateType.Property;
                return true;
            }
            if (string.Equals(type, "String", StringComparison.OrdinalIgnoreCase))
            {
                field = FieldTemplateType.String;
                return true;
            }
            field = FieldTemplateType.String;
            return false;
        }
    }
}
