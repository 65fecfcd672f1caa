/*
 * Sets a SwipeView's threshold from a bound width percentage and maximum width, and gives haptic
 * feedback when a swipe crosses the point where swipe items execute. UpdateThreshold reruns when
 * either property changes or the view is resized. OnSwipeChanging turns each swipe offset into a
 * ratio against 60 percent of that threshold. It keeps the last ratio between events so crossings
 * of 1 can be detected.
 */
using System;
using Lantedor.Mobile.Core.Mvvm;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;

namespace Lantedor.Mobile.UI.Behaviors;

public sealed class SwipeViewTransitionBehavior : BehaviorBase<SwipeView>
{
    /// <summary>
    /// A ratio change larger than this between two consecutive swipe events counts as a new gesture
    /// rather than a crossing, so no haptic fires.
    /// </summary>
    private const double ThresholdPercentageLinkedToNewSwipeGesture = .25;

    public static readonly BindableProperty ActivateThresholdWidthPercentageProperty = BindableProperty.Create(
        nameof(ActivateThresholdWidthPercentage),
        typeof(double),
        typeof(SwipeViewTransitionBehavior),
        0d,
        BindingMode.OneWay,
        propertyChanged: OnActivateThresholdPercentageChanged);

    /// <summary>
    /// Ratio of the current swipe offset to the execution point, where 1 means the offset has
    /// reached it; written only by OnSwipeChanging.
    /// </summary>
    public static readonly BindableProperty CurrentSwipeThresholdPercentageProperty = BindableProperty.Create(
        nameof(CurrentSwipeThresholdPercentage),
        typeof(double),
        typeof(SwipeViewTransitionBehavior),
        0d);

    /// <summary>
    /// Caps the activation distance in width units; 0 or less means no cap.
    /// </summary>
    public static readonly BindableProperty MaximumActivateThresholdWidthProperty = BindableProperty.Create(
        nameof(MaximumActivateThresholdWidth),
        typeof(double),
        typeof(SwipeViewTransitionBehavior),
        0d,
        BindingMode.OneWay,
        propertyChanged: OnMaximumActivateThresholdWidthChanged);
    
    private double _previousSwipeThresholdPercentage;
    /// <summary>
    /// Fraction of the SwipeView threshold at which items execute; UpdateThreshold divides by it
    /// and OnSwipeChanging multiplies by it, so the activation width comes back out unchanged.
    /// </summary>
    private const double OpenedThresholdPercentageToExecuteSwipeItems = .6;

    private static void OnActivateThresholdPercentageChanged(BindableObject bindable, object oldValue, object newValue)
    {
        if ((bindable as SwipeViewTransitionBehavior) is {} behavior)
        {
            behavior.UpdateThreshold();
        }
    }

    public double ActivateThresholdWidthPercentage
    {
        get => (double)GetValue(ActivateThresholdWidthPercentageProperty);
        set => SetValue(ActivateThresholdWidthPercentageProperty, value);
    }

    public double CurrentSwipeThresholdPercentage
    {
        get => (double)GetValue(CurrentSwipeThresholdPercentageProperty);
        private set => SetValue(CurrentSwipeThresholdPercentageProperty, value);
    }

    private static void OnMaximumActivateThresholdWidthChanged(BindableObject bindable, object oldValue,
        object newValue)
    {
        if ((bindable as SwipeViewTransitionBehavior) is {} behavior)
        {
            behavior.UpdateThreshold();
        }
    }

    public double MaximumActivateThresholdWidth
    {
        get => (double)GetValue(MaximumActivateThresholdWidthProperty);
        private set => SetValue(MaximumActivateThresholdWidthProperty, value);
    }

    protected override void OnAttachedTo(SwipeView swipeView)
    {
        base.OnAttachedTo(swipeView);

        swipeView.SizeChanged += OnSwipeViewSizeChanged;
        swipeView.SwipeChanging += OnSwipeChanging;
    }

    protected override void OnDetachingFrom(SwipeView swipeView)
    {
        base.OnDetachingFrom(swipeView);

        swipeView.SizeChanged -= OnSwipeViewSizeChanged;
        swipeView.SwipeChanging -= OnSwipeChanging;
    }

    private void OnSwipeViewSizeChanged(object sender, EventArgs e)
    {
        UpdateThreshold();
    }

    private void OnSwipeChanging(object sender, SwipeChangingEventArgs swipeChangingEventArgs)
    {
        // A threshold of 0 means the SwipeView's own default is in use, so no ratio is computed,
        // which also avoids dividing by zero.
        if (AssociatedObject.Threshold > 0)
        {
            // Example: threshold 250 gives an execution point of 150; an offset of -120 yields 0.8
            // and -165 yields 1.1.
            CurrentSwipeThresholdPercentage = Math.Abs(swipeChangingEventArgs.Offset) / (AssociatedObject.Threshold * OpenedThresholdPercentageToExecuteSwipeItems);

            var filterGoingOverThreshold = CurrentSwipeThresholdPercentage > 1 && _previousSwipeThresholdPercentage < 1;
            var filterGoingBelowThreshold = CurrentSwipeThresholdPercentage < 1 && _previousSwipeThresholdPercentage > 1;
            var filterNewGesture =
                Math.Abs(CurrentSwipeThresholdPercentage - _previousSwipeThresholdPercentage) >
                ThresholdPercentageLinkedToNewSwipeGesture;

            // Example: going from 0.95 to 1.05 crosses 1 and differs by only 0.1, so feedback
            // fires; a jump from 0.2 to 1.3 differs by 1.1 and is skipped. A ratio of exactly 1
            // counts as neither crossing.
            if ((filterGoingOverThreshold || filterGoingBelowThreshold) && !filterNewGesture)
            {
                // Apply haptic feedback when crossing the threshold.
                HapticFeedback.Default.Perform(HapticFeedbackType.LongPress);
            }

            // Stored on every event, including skipped ones, so the next comparison is always
            // against the immediately preceding offset.
            _previousSwipeThresholdPercentage = CurrentSwipeThresholdPercentage;
        }
    }

    private void UpdateThreshold()
    {
        // Property callbacks can run before attach, when there is no view to size against.
        if (AssociatedObject == null)
        {
            return;
        }

        // Example: width 400, percentage 0.5 and maximum 150 give 150 and 200 here, so the
        // threshold is min(150, 200) / 0.6 = 250.
        var maximumThreshold = MaximumActivateThresholdWidth > 0
            ? Math.Min(AssociatedObject.Width, MaximumActivateThresholdWidth)
            : AssociatedObject.Width;
        // Percentages above 1 are clamped to the full width.
        var thresholdByPercentage =
            ActivateThresholdWidthPercentage > 0
                ? Math.Min(AssociatedObject.Width, AssociatedObject.Width * ActivateThresholdWidthPercentage)
                : AssociatedObject.Width;

        if (ActivateThresholdWidthPercentage > 0 || MaximumActivateThresholdWidth > 0)
        {
            AssociatedObject.Threshold = Math.Min(maximumThreshold, thresholdByPercentage) /
                                        OpenedThresholdPercentageToExecuteSwipeItems;
        }
        else
        {
            // Default Threshold from the SwipeView
            AssociatedObject.Threshold = 0;
        }
    }
}
