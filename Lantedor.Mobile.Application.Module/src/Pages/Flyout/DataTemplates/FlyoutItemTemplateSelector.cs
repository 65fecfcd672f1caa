/*
 * Chooses a flyout row template for each item: leaf nodes get the root or child template depending
 * on IsRoot, and non-leaf nodes get the parent template.
 */
namespace Lantedor.Mobile.Application.Pages.Flyout.DataTemplates;

internal sealed class FlyoutItemTemplateSelector : DataTemplateSelector
{
    /// <summary>
    /// Each template object is created once per selector and reused for every item.
    /// </summary>
    private readonly FlyoutRootNodeTemplate _flyoutRootNodeTemplate = new FlyoutRootNodeTemplate();
    private readonly FlyoutParentNodeTemplate _flyoutParentNodeTemplate = new FlyoutParentNodeTemplate();
    private readonly FlyoutChildNodeTemplate _flyoutChildNodeTemplate = new FlyoutChildNodeTemplate();
    /// <summary>
    /// Each template is looked up in its object under its own class name and cast with as, so a
    /// non-DataTemplate entry yields null. Items that are not flyout nodes also get null, and a
    /// root that is not a leaf gets the parent template.
    /// </summary>
    protected override DataTemplate? OnSelectTemplate(object item, BindableObject container) => item is not Data.IFlyoutNodeItem flyoutNodeItem ? null : flyoutNodeItem.IsLeaf ? flyoutNodeItem.IsRoot ? _flyoutRootNodeTemplate[nameof(FlyoutRootNodeTemplate)] as DataTemplate : _flyoutChildNodeTemplate[nameof(FlyoutChildNodeTemplate)] as DataTemplate : _flyoutParentNodeTemplate[nameof(FlyoutParentNodeTemplate)] as DataTemplate;
}
