/*
 * Shows or hides a toolbar item by adding it to, or removing it from, its page's ToolbarItems. The
 * owning page is captured when the item first gets a ContentPage parent. Changes to IsVisible, to
 * VisibilityChangeEnabled or to the parent all funnel into OnIsVisibleChanged, which queues the
 * collection edit on the main thread. Destroy breaks these links so that later calls do nothing.
 */
using System;
using System.Collections.Generic;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.UI.Components
{
    public class ExtendedToolbarItem : ToolbarItem, IDestructible
    {
        public static readonly BindableProperty IsVisibleProperty =
            BindableProperty.Create(
                nameof(IsVisible),
                typeof(bool),
                typeof(ExtendedToolbarItem),
                true,
                BindingMode.OneWay,
                propertyChanged: OnPropertyIsVisibleChanged);

        /// <summary>
        /// Resolved when the item is constructed, so IThreadService must already be registered
        /// before any item is created.
        /// </summary>
        private readonly IThreadService _threadService = InstanceResolver.Resolve<IThreadService>();
        private bool _visibilityChangeEnabled;

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public ContentPage ParentPage { get; private set; }

        public bool VisibilityChangeEnabled
        {
            get => _visibilityChangeEnabled;
            set
            {
                // An unchanged value queues no work. Turning the flag on applies the current
                // IsVisible at once.
                if (value == _visibilityChangeEnabled)
                {
                    return;
                }

                _visibilityChangeEnabled = value;

                OnIsVisibleChanged();
            }
        }

        public bool IsDestroyed { get; private set; }

        public void Destroy()
        {
            // ParentPage is cleared before Parent. OnPropertyChanged then restores Parent to a
            // null ParentPage, which leaves the item detached.
            IsDestroyed = true;

            ParentPage = null;
            Parent = null;
            BindingContext = null;
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (IsDestroyed)
            {
                return;
            }

            // Keeps the first ContentPage seen; a later parent does not replace it.
            ParentPage ??= Parent as ContentPage;
            OnIsVisibleChanged();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            // Puts the remembered page back as parent whenever Parent is set to null, so the item
            // stays tied to its page while it is out of ToolbarItems.
            if (propertyName == nameof(Parent) && Parent == null)
            {
                Parent = ParentPage;
            }
        }

        private static void OnPropertyIsVisibleChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ExtendedToolbarItem)?.OnIsVisibleChanged();
        }

        private void OnIsVisibleChanged()
        {
            if (ParentPage == null || VisibilityChangeEnabled == false)
            {
                return;
            }

            _threadService.QueueOnMainThread(() =>
            {
                // Checked again because Destroy may run between queuing and execution.
                if (ParentPage == null)
                {
                    return;
                }

                var items = ParentPage.ToolbarItems;
                if (IsVisible)
                {
                    // The Contains checks keep the collection free of duplicates and make repeated
                    // calls harmless.
                    if (items.Contains(this))
                    {
                        return;
                    }

                    items.Add(this);
                }
                else
                {
                    if (items.Contains(this) == false)
                    {
                        return;
                    }

                    items.Remove(this);
                }
            });
        }
    }
}
