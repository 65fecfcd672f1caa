/*
 * Chooses a display template for each item by its runtime type. Alert items get AlarmTemplate,
 * event items get EventTemplate, and anything else gets DefaultTemplate, with all three assigned
 * from outside.
 */
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.DataTemplates
{
    public sealed class EventDataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Alarm Template.
        /// </summary>
        public DataTemplate AlarmTemplate { get; set; }

        /// <summary>
        /// Event Template.
        /// </summary>
        public DataTemplate EventTemplate { get; set; }

        /// <summary>
        /// Default Template.
        /// </summary>
        public DataTemplate DefaultTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The AlertItem test runs first, so it wins for an item that matches both types; a
            // null item fails both tests and gets DefaultTemplate.
            if (item is AlertItem)
                return AlarmTemplate;
            else if (item is EventBase)
                return EventTemplate;
            else
                return DefaultTemplate;
        }
    }
}
