/*
 * Map search modes, by entity name or by location, each with a Description text.
 */
using System.ComponentModel;

namespace Lantedor.Mobile.Maps.Pages;

public enum SearchMode
{
    [Description("Entities")]
    Name,
    [Description("Location")]
    Location,
}
