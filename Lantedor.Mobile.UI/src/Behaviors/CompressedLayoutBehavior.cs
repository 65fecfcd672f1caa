/*
 * Turns a Layout into a headless compressed layout when the behavior is attached, and turns
 * compression back off as soon as the layout needs a view of its own. A headless layout gets no
 * renderer, so a change to one of the listed visual properties, or gesture recognizers on the
 * layout, leads to SetCompressedLayoutValue(false). The IsCompressed attached property gives a
 * direct switch into the same routine. Each instance remembers one subscribed layout, which
 * UnsubscribeLayout releases on detach.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.UI.Behaviors;

public class CompressedLayoutBehavior : BehaviorBase<Layout>
{
    /// <summary>
    /// Shared across every instance and changed only when IsHeadless actually flips; it is used
    /// only in the console message.
    /// </summary>
    private static int _compressedLayoutCount;
    /// <summary>
    /// Property names whose change would need a rendered view to show; any of them changing on the
    /// layout switches compression off.
    /// </summary>
    private static readonly List<string> _visibleProperties;
    public static readonly BindableProperty IsCompressedProperty;
    private bool _isSubscribedToLayout;
    private Layout _subscribedLayout;

    static CompressedLayoutBehavior()
    {
        // Attached property defaulting to true; setting it on a layout goes through
        // OnIsCompressedPropertyChanged to apply or remove headless mode directly.
        IsCompressedProperty =
            BindableProperty.CreateAttached("IsCompressed", typeof(bool), typeof(CompressedLayoutBehavior),
                true, BindingMode.OneWay, propertyChanged: OnIsCompressedPropertyChanged);

        _visibleProperties = new List<string>
        {
            nameof(Layout.BackgroundColor),
            nameof(Layout.IsVisible),
            nameof(Layout.Rotation),
            nameof(Layout.RotationX),
            nameof(Layout.RotationY),
            nameof(Layout.Scale),
            nameof(Layout.ScaleX),
            nameof(Layout.ScaleY),
            nameof(Layout.TranslationX),
            nameof(Layout.TranslationY)
        };
    }

    public static bool GetIsCompressed(Layout layout) => (bool)layout.GetValue(IsCompressedProperty);

    public static void SetIsCompressed(Layout layout, bool value) => layout.SetValue(IsCompressedProperty, value);

    private static System.Collections.ObjectModel.ObservableCollection<IGestureRecognizer>
        GetGestureRecognizersCollection(Layout layout)
    {
        // Reads the private "_gestureRecognizers" field of View by reflection to reach the live
        // collection; if the field is absent or of another type, the method returns null and
        // gesture changes simply go unobserved.
        var fieldInfo = typeof(View).GetFields(System.Reflection.BindingFlags.Instance |
                                               System.Reflection.BindingFlags.NonPublic).FirstOrDefault(x =>
            x.Name == "_gestureRecognizers");
        if (fieldInfo != null)
        {
            var collection =
                fieldInfo.GetValue(layout) as System.Collections.ObjectModel.ObservableCollection<IGestureRecognizer>;
            if (collection != null)
            {
                return collection;
            }
        }

        return null;
    }

    private static void OnIsCompressedPropertyChanged(BindableObject layout, object oldValue, object newValue)
    {
        SetCompressedLayoutValue(layout as Layout, (bool)newValue);
    }

    private static void SetCompressedLayoutValue(Layout layout, bool value)
    {
        // Skips null layouts and values already in effect, so repeated calls neither touch
        // IsHeadless nor move the counter.
        if (layout != null && value != CompressedLayout.GetIsHeadless(layout))
        {
            try
            {
                CompressedLayout.SetIsHeadless(layout, value);
                if (value)
                {
                    // The counter is adjusted only after SetIsHeadless returns, so a throwing call
                    // leaves it unchanged and is only traced.
                    _compressedLayoutCount++;
                    Console.WriteLine($"Enabling Compressed Layout, total count = {_compressedLayoutCount}");
                }
                else
                {
                    _compressedLayoutCount--;
                }
            }
            catch (Exception e)
            {
                Application.Current.Trace($"Failed to set IsHeadless to {value} for object {layout}", e);
            }
        }
    }

    protected override void OnAttachedTo(Layout layout)
    {
        base.OnAttachedTo(layout);
        // Attaching forces headless mode on before subscribing, so later visible-property or
        // gesture changes can switch it back off.
        SetCompressedLayoutValue(layout, true);
        SubscribeLayout(layout);
    }

    protected override void OnDetachingFrom(Layout layout)
    {
        base.OnDetachingFrom(layout);
        UnsubscribeLayout(layout);
        if (GetIsCompressed(layout))
        {
            _compressedLayoutCount--;
        }
    }

    private void OnLayoutGestureRecognizersCollectionChanged(object sender,
        NotifyCollectionChangedEventArgs args)
    {
        var layout = _subscribedLayout;
        if (layout != null)
        {
            // Any recognizer present after the change, not only a newly added one, turns
            // compression off.
            if (layout.GestureRecognizers.Any())
                SetCompressedLayoutValue(layout, false);
        }
    }

    private void OnLayoutPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        var layout = sender as Layout;
        if (layout != null)
        {
            if (_visibleProperties.Contains(e.PropertyName))
                SetCompressedLayoutValue(layout, false);
        }
    }

    private void SubscribeLayout(Layout layout)
    {
        if (layout == null)
            return;

        layout.PropertyChanged += OnLayoutPropertyChanged;
        var collection = GetGestureRecognizersCollection(layout);
        if (collection != null)
            collection.CollectionChanged += OnLayoutGestureRecognizersCollectionChanged;

        _subscribedLayout = layout;
        _isSubscribedToLayout = true;
    }

    private void UnsubscribeLayout(Layout layout)
    {
        if (layout == null || !_isSubscribedToLayout)
            return;

        layout.PropertyChanged -= OnLayoutPropertyChanged;
        var collection = GetGestureRecognizersCollection(layout);
        if (collection != null)
            collection.CollectionChanged -= OnLayoutGestureRecognizersCollectionChanged;

        _subscribedLayout = null;
        _isSubscribedToLayout = false;
    }
}
