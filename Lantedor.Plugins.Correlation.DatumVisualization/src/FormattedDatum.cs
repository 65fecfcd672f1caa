/*
 * Wraps a correlated datum with its formatted title, group, description, extra fields, icon and
 * first letter. Both helper methods start from Fields, or from an empty list when Fields is null,
 * and then append Title, Description and Group in that order when each qualifies.
 */
using Lantedor.Plugins.Correlation.Models;
using System.Collections.Generic;
using System.Linq;

namespace Lantedor.Plugins.Correlation.DatumVisualization
{
    /// <summary>
    /// Class to binds correlated data to the data templates configured in this plugin
    /// </summary>
    public sealed class FormattedDatum<TImageOutput>
    {
        public CorrelatedDatum Datum { get; }

        public DatumFieldValue Title { get; set; }

        public DatumFieldValue Group { get; set; }

        public DatumFieldValue Description { get; set; }

        public List<DatumFieldValue> Fields { get; set; }

        public DatumIcon Icon { get; set; }

        public string FirstLetter { get; set; }

        public FormattedDatum(CorrelatedDatum datum)
        {
            Datum = datum;
        }

        internal List<T> GetFieldsOfType<T>()
            where T : DatumFieldValue
        {
            // OfType and ToList build a new list, so the appends below never change Fields itself.
            var fieldsOfType = Fields?.OfType<T>().ToList()
                ?? new List<T>();

            // The type pattern also skips a null Title, so unset parts are simply left out.
            if (Title is T title)
            {
                fieldsOfType.Add(title);
            }

            if (Description is T description)
            {
                fieldsOfType.Add(description);
            }

            if (Group is T group)
            {
                fieldsOfType.Add(group);
            }

            return fieldsOfType;
        }

        internal List<DatumFieldValue> GetExtendedFields()
        {
            var extendedKeyFields = Fields?.Where(f => !string.IsNullOrWhiteSpace(f.ExtendedKey)).ToList()
                ?? new List<DatumFieldValue>();

            // Title, Description and Group are dereferenced directly here, so all three must be
            // set before this is called.
            if (!string.IsNullOrWhiteSpace(Title.ExtendedKey))
            {
                extendedKeyFields.Add(Title);
            }

            if (!string.IsNullOrWhiteSpace(Description.ExtendedKey))
            {
                extendedKeyFields.Add(Description);
            }

            if (!string.IsNullOrWhiteSpace(Group.ExtendedKey))
            {
                extendedKeyFields.Add(Group);
            }

            return extendedKeyFields;
        }
    }
}
