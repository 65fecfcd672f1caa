using Lantedor.Sdk.Rest.Client.Helpers;
using System.Collections.Generic;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// Identifies a single command attribute in a plugin's expression language.
    /// </summary>
    public interface IRuleAttribute : IFieldObject
    {
        /// <summary>
        /// Indicates if the attribute must be present at run-time.
        /// </summary>
        bool IsMandatory { get; set; }

        /// <summary>
        /// The unique key used to identify the attribute.
        /// </summary>
        string Key { get; set; }

        /// <summary>
        /// The value for the attribute if it is not specified.
        /// </summary>
        string DefaultValue { get; set; }

        /// <summary>
        /// The length, in characters, of the value for the attribute when ExpressionItem.Type is Text.
        /// </summary>
        int Length { get; set; }

        /// <summary>
        /// The start index of the value in the expression string.
        /// </summary>
        int Start { get; set; }

        /// <summary>
        /// When ExpressionItem.Type is Calendar, specifies the parse/write format for the date value.
        /// </summary>
        string DateFormat { get; set; }

        /// <summary>
        /// A list of translations which apply when the attribute's value is 'From'. Translations allow an attribute's value to be 'To'
        /// another value before being written into the command string.
        /// </summary>
        IList<IRuleTranslation> Translations { get; set; }
    }
}
