/*
 * Maps media items to templates by MediaType. Image and video each have one template instance,
 * created in the constructor and reused for every item.
 */
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Enums;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.DataTemplates;

public class MediaItemTemplateSelector : DataTemplateSelector
{
    private readonly ImageMediaItemTemplate _imageDataTemplate;
    private readonly NonPlayableVideoMediaItemTemplates _nonPlayableVideoDataTemplate;

    public MediaItemTemplateSelector()
    {
        _imageDataTemplate = new ImageMediaItemTemplate();
        _nonPlayableVideoDataTemplate = new NonPlayableVideoMediaItemTemplates();
    }


    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container)
    {
        // A null item, a non-MediaItem or any other media type all end in the discard arm, so the
        // selector returns null.
        return (item as MediaItem)?.MediaType switch
        {
            MediaType.Image => _imageDataTemplate,
            MediaType.Video => _nonPlayableVideoDataTemplate,
            _ => null
        };
    }
}
