/*
 * Picks the row template for each dev setting: a DevSettingItem whose ValueType is bool gets
 * BoolTemplate, any other DevSettingItem gets StringTemplate, and any other item gets null.
 */
using Lantedor.Mobile.Application.Pages.Settings.DevMode.ViewModels;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Pages.Settings.DevMode.DataTemplates;

/// <summary>
/// Select the appropriate DataTemplate to display either bool or string fields.
/// </summary>
public sealed class DevSettingDataTemplateSelector : DataTemplateSelector
{
    public DataTemplate BoolTemplate { get; set; }

    public DataTemplate StringTemplate { get; set; }

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        if (item is DevSettingItem devSettingItem)
        {
            // This is an exact type match, so a ValueType of bool? is not equal to typeof(bool)
            // and gets StringTemplate.
            if (devSettingItem.ValueType == typeof(bool))
            {
                return BoolTemplate;
            }

            return StringTemplate;
        }

        return null;
    }
}
