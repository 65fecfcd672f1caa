/*
 * Hosts a timeline view that subscribes to its view model's NeedsRedraw event while a
 * TimelineControlViewModel is its binding context, and removes that subscription when Destroy is
 * called.
 */
using System.Diagnostics.CodeAnalysis;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Video.Controls.ViewModels;
using Microsoft.Maui.Controls.Xaml;

namespace Lantedor.Mobile.Video.Controls.Views
{
    /// <inheritdoc cref="ExtendedContentView" />
    [AttachedViewModel(typeof(TimelineControlViewModel))]
    public partial class TimelineControl : ExtendedContentView, IDestructible
    {
        /// <inheritdoc/>
        public bool IsDestroyed { get; private set; }

        /// <summary>
        /// Initializes a new instance of the TimelineControl class.
        /// </summary>
        public TimelineControl()
        {
            InitializeComponent();
        }

        /// <inheritdoc/>
        public void Destroy()
        {
            try
            {
                // Removing the handler means the view model's event no longer holds a delegate
                // that points back to this view.
                if (BindingContext is TimelineControlViewModel viewModel)
                    viewModel.NeedsRedraw -= OnViewModelNeedsRedraw;
            }
            finally
            {
                // This is set in finally so that the view is marked destroyed even if removing the
                // handler throws.
                IsDestroyed = true;
            }
        }

        /// <inheritdoc />
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Any other type of binding context is ignored, and no handler is attached.
            if (BindingContext is TimelineControlViewModel viewModel)
            {
                viewModel.NeedsRedraw += OnViewModelNeedsRedraw;
            }
        }
    }
}
