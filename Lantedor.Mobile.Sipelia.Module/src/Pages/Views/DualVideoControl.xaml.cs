/*
 * Hands this view's large and small player elements to a DualVideoControlViewModel whenever one
 * becomes the binding context.
 */
using Lantedor.Mobile.Sipelia.Pages.ViewModels;

namespace Lantedor.Mobile.Sipelia.Pages.Views;

public partial class DualVideoControl : ContentView
{
    public DualVideoControl()
    {
        InitializeComponent();
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Any other binding context, or null, leaves the renderers unassigned, and each new view
        // model gets them again.
        if (BindingContext is DualVideoControlViewModel viewModel)
        {
            viewModel.LargeVideoRenderer = LargeVideoPlayer;
            viewModel.SmallVideoRenderer = SmallVideoPlayer;
        }
    }
}
