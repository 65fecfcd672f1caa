/*
 * Picks a flex row direction from a vertical position: Top reverses the row order, while Bottom
 * keeps Row.
 */
using Lantedor.Mobile.Core.Converter;
using Lantedor.Mobile.Sipelia.Data.Domain;
using Microsoft.Maui.Layouts;
using System;

namespace Lantedor.Mobile.Sipelia.Converters
{
    public class VerticalPositionToDirectionConverter : ValueConverter<VerticalPosition, FlexDirection>
    {
        public override FlexDirection Convert(VerticalPosition value)
        {
            // Row is the default, so any position not in the switch still gets a normal row.
            FlexDirection direction = FlexDirection.Row;
            switch (value)
            {
                case VerticalPosition.Bottom:
                    direction = FlexDirection.Row;
                    break;
                case VerticalPosition.Top:
                    direction = FlexDirection.RowReverse;
                    break;
            }
            return direction;
        }
    }
}
