namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PermitSelection;

/// <summary>
/// The templates of the grouped permit list: one for each group heading, one for each permit.
/// </summary>
public partial class PermitSelectionWidget
{
    public static readonly BindableProperty GroupItemTemplateProperty = BindableProperty.Create(
        nameof(GroupItemTemplate), typeof(DataTemplate), typeof(PermitSelectionWidget));

    public static readonly BindableProperty ListItemTemplateProperty = BindableProperty.Create(
        nameof(ListItemTemplate), typeof(DataTemplate), typeof(PermitSelectionWidget));

    public DataTemplate GroupItemTemplate
    {
        get => (DataTemplate)GetValue(GroupItemTemplateProperty);
        set => SetValue(GroupItemTemplateProperty, value);
    }

    public DataTemplate ListItemTemplate
    {
        get => (DataTemplate)GetValue(ListItemTemplateProperty);
        set => SetValue(ListItemTemplateProperty, value);
    }
}
