/*
 * Wraps the current MAUI flyout page so that other code can read or set whether the flyout is open
 * and be told when that changes. It keeps working before a page is attached and after the page is
 * replaced.
 */
using System;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Application.Services
{
    public sealed class FlyoutIsPresentedChangedEventArgs
    {
        public bool NewIsPresented;

        public FlyoutIsPresentedChangedEventArgs(bool newIsPresented)
        {
            NewIsPresented = newIsPresented;
        }
    }

    internal sealed class FlyoutPresenter : IFlyoutPresenter
    {   
        private FlyoutPage? _flyoutPage;

        public bool IsPresented
        {
            // With no page attached, the flyout reads as closed and setting the value does
            // nothing.
            get => _flyoutPage?.IsPresented ?? false;
            set
            {
                if (_flyoutPage != null)
                {
                    _flyoutPage.IsPresented = value;
                }
            }
        }

        public event EventHandler<FlyoutIsPresentedChangedEventArgs>? IsPresentedChanged;

        public void SetFlyoutPage(FlyoutPage flyoutPage)
        {
            // Unsubscribing from the previous page first stops a replaced page from still raising
            // this service's event.
            if (_flyoutPage != null)
            {
                _flyoutPage.IsPresentedChanged -= OnInternalIsPresentedChanged;
            }

            _flyoutPage = flyoutPage;

            if (_flyoutPage != null)
            {
                _flyoutPage.IsPresentedChanged += OnInternalIsPresentedChanged;
            }
        }

        private void OnInternalIsPresentedChanged(object sender, global::System.EventArgs e)
        {
            // The new state is read back from the attached page at the moment the event fires.
            IsPresentedChanged?.Invoke(this, new FlyoutIsPresentedChangedEventArgs(IsPresented));
        }
    }
}
