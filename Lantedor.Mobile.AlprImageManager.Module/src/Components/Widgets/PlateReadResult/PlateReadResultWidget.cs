using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.AlprImageManager.Components.Widgets.PlateReadResult;

/// <summary>
/// Widget showing one plate read result; each hotlist hit is drawn by <see cref="HotlistItemTemplate"/>.
/// </summary>
[AttachedViewModel(typeof(PlateReadResultWidgetViewModel))]
public partial class PlateReadResultWidget
{
    public PlateReadResultWidget()
    {
        InitializeComponent();

        // The hotlist rows find their converter among this widget's resources.
        BindableLayout.SetItemTemplate(_hotlists, new DataTemplate(new HotlistItemTemplate(this).LoadDataTemplate));
    }

    private sealed partial class HotlistItemTemplate
    {
        /// <summary>
        /// The elements whose resources the template's lookups search, in order.
        /// </summary>
        private readonly object[] parentValues;

        internal HotlistItemTemplate(params object[] parentValues)
        {
            this.parentValues = parentValues;
        }
    }
}
