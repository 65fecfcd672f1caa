/*
 * Turns a list of hotlist matches into display text by joining the hotlist names, one per line.
 */
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.Core.Converter;

namespace Lantedor.Mobile.AlprImageManager.Converters
{
    /// <summary>
    /// Converts hotlist matches into text.
    /// </summary>
    public sealed class HotlistsMatchesToTextConverter : ValueConverter<IList<HotlistInfo>, string>
    {
        private const string Delimiter = "\n";

        /// <inheritdoc />
        public override string Convert(IList<HotlistInfo> value)
        {
            // Example: names "A" and "B" give "A\nB"; an empty list gives an empty string.
            return string.Join(Delimiter, value.Select(x => x.Name));
        }
    }
}
