/*
 * Combines four bound values into one boolean that is true when "Areas" is among the available
 * entity types, the item is managed or selection is exactly AllowAll, the mode is not
 * multi-selection, and the AllowMap flag is set.
 */
using Microsoft.Maui.Controls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Lantedor.Mobile.Windows.Controls.EntityBrowser.DataTemplates
{
    public class EntityAllowedSelectionConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // A null in any slot yields false before the enum unboxing below, which would throw on
            // null.
            if( values.Any( x => x == null ) )
                return false;

            // Anything other than a boxed true, including a non-bool, counts as unmanaged.
            var isManaged = (values[0] as bool?) == true;
            var allowedSelection = (AllowedSelectionEnum)values[1];
            var selectionMode = (SelectionModeEnum)values[2];
            var availableEntityTypes = (IEnumerable<string>)values[3];

            return availableEntityTypes.Contains( "Areas" ) && (
                       isManaged
                       || allowedSelection.Equals( AllowedSelectionEnum.AllowAll )
                   )
                   && ! selectionMode.Equals( SelectionModeEnum.MultiSelection )
                   && allowedSelection.HasFlag( AllowedSelectionEnum.AllowMap );
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The conversion is one-way; nothing is pushed back to the sources.
            return null;
        }
    }
}
