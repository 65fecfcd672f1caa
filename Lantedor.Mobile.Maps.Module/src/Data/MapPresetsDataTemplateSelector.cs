/*
 * Returns one data template, "MapPresetsTemplate", for every item regardless of its type.
 */
using Lantedor.Mobile.Maps.DataTemplates;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Maps.Data
{
    public class MapPresetsDataTemplateSelector : DataTemplateSelector
    {
        private readonly MapPresetSelectionTemplate _mapPresetTemplate;

        public MapPresetsDataTemplateSelector()
        {
            // The template dictionary is created once per selector and reused for every item.
            _mapPresetTemplate = new MapPresetSelectionTemplate();
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            return _mapPresetTemplate["MapPresetsTemplate"] as DataTemplate;
        }
    }
}
