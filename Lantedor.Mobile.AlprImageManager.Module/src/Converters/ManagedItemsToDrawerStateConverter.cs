/*
 * Maps the first selected item to a drawer state, so the drawer is compact only when a parking
 * info model is selected and hidden otherwise.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.AlprImageManager.Converters
{
    /// <summary>
    /// Value converter that gets the managed items selected entity type and returns a <see cref="DrawerState" />.
    /// </summary>
    public sealed class ManagedItemsToDrawerStateConverter : ValueConverter<List<object>, DrawerState>
    {
        /// <inheritdoc />
        [SuppressMessage("Performance", "CA1508:Avoid dead conditional code", Justification = "It is valid to check also the null values for selected items")]
        public override DrawerState Convert(List<object> value)
        {
            // FirstOrDefault gives null for an empty list, which falls to the discard arm and
            // hides the drawer.
            var result = value.FirstOrDefault();
            // Only the type of the first item matters; any later items are ignored.
            return result switch
            {
                ParkingPermitSelectionModel _ => DrawerState.Hidden,
                ParkingInfoModel _ => DrawerState.Compact,
                _ => DrawerState.Hidden,
            };
        }
    }
}
