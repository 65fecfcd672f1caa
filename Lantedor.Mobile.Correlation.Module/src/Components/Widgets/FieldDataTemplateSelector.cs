/*
 * Picks the data template for a field row. An item that is a FieldValue gets the template matching
 * its FieldType. Anything else falls back to DefaultTemplate, including a FieldValue whose type
 * the switch does not list. The six templates are settable properties and must be assigned before
 * selection runs.
 */
using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Plugins.Correlation.DatumVisualization;

namespace Lantedor.Mobile.Correlation.Components.Widgets;

internal sealed class FieldDataTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// The default! initializer only silences the nullable warning: the value stays null until
    /// assigned, and an unassigned template is returned as null.
    /// </summary>
    public DataTemplate DefaultTemplate
    {
        get;
        set;
    } = default!;

    public DataTemplate ClipboardTemplate
    {
        get;
        set;
    } = default!;

    public DataTemplate EntityTemplate
    {
        get;
        set;
    } = default!;

    public DataTemplate ImageTemplate
    {
        get;
        set;
    } = default!;

    public DataTemplate LinkTemplate
    {
        get;
        set;
    } = default!;

    public DataTemplate SoundPlayerTemplate
    {
        get;
        set;
    } = default!;

    protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
    {
        if (item is FieldValue fieldValue)
        {
            // FieldType values not listed here leave the switch and reach the DefaultTemplate
            // return below.
            switch (fieldValue.FieldType)
            {
                case FieldType.Image:
                    return ImageTemplate;
                case FieldType.Link:
                    return LinkTemplate;
                case FieldType.Clipboard:
                    return ClipboardTemplate;
                case FieldType.Entity:
                    return EntityTemplate;
                case FieldType.SoundPlayer:
                    return SoundPlayerTemplate;
            }
        }

        return DefaultTemplate;
    }
}
