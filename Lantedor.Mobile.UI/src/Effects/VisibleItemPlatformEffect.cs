/*
 * Publishes the range of visible item indexes of a CollectionView to the VisibleItemEffect
 * attached property whenever the list scrolls.
 */
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Lantedor.Mobile.UI.Effects;
using Microsoft.Maui.Controls.Platform;
using Android.Views;
using Android.Widget;
using Microsoft.Maui.Controls;
using Java.Lang;

namespace Lantedor.Mobile.UI.Effects
{
    public sealed class VisibleItemPlatformEffect : PlatformEffect
    {
        private CollectionView _collectionView;

        protected override void OnAttached()
        {
            if (Element is CollectionView collectionView)
            {
                _collectionView = collectionView;
                collectionView.Scrolled += Scrolled;
            }
        }

        private void Scrolled(object sender, ItemsViewScrolledEventArgs itemsViewScrolledEventArgs)
        {
            // Builds a Range from the first and last visible indexes reported by the scroll event,
            // e.g. 3..7.
            var visibleIndexes = itemsViewScrolledEventArgs.FirstVisibleItemIndex..itemsViewScrolledEventArgs.LastVisibleItemIndex;

            VisibleItemEffect.SetVisibleIndexes(Element, visibleIndexes);
        }

        protected override void OnDetached()
        {
            // Only a CollectionView was subscribed, so for other elements there is no handler to
            // remove.
            if (_collectionView != null)
            {
                _collectionView.Scrolled -= Scrolled;
            }
            _collectionView = null;
            // Detaching also sets the element's GetItemsVisibility value to null.
            VisibleItemEffect.SetGetItemsVisibility(Element, null);
        }
    }
}
