/*
 * An abstract MAUI base view for widgets that exposes bindable slots for a header icon, extra
 * header content, quick-task content and details content, along with margins and visibility flags
 * for them. When the binding context becomes an IWidgetViewModel, the ViewModel setter passes that
 * model on as the binding context of every slot view already assigned. It also shows the details
 * container if details content exists, then calls the OnViewModelChanged hook for subclasses.
 * Action queries and execution are handed to the view model, so one must be bound before they are
 * used.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Windows.Controls.Widgets.Views;

public abstract partial class Widget : ExtendedContentView, IWidget
{
    /// <summary>
    /// The four View slot properties default to null, and the ViewModel setter skips any slot that
    /// is still null when it runs.
    /// </summary>
    public static readonly BindableProperty AdditionalHeaderContentProperty = BindableProperty.Create(
        nameof(AdditionalHeaderContent), typeof(View), typeof(Widget), null, BindingMode.OneWay);

    public static readonly BindableProperty QuickTaskContentProperty = BindableProperty.Create(
        nameof(QuickTaskContent), typeof(View), typeof(Widget), null, BindingMode.OneWay);

    /// <summary>
    /// Thickness takes left, top, right, bottom, so the default quick-task margin is 12 on the
    /// sides, 16 above and 12 below.
    /// </summary>
    public static readonly BindableProperty QuickTaskMarginProperty = BindableProperty.Create(
        nameof(QuickTaskMargin), typeof(Thickness), typeof(Widget), defaultValue: new Thickness(12, 16, 12, 12),
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty DetailsContentProperty = BindableProperty.Create(
        nameof(DetailsContent), typeof(View), typeof(Widget), null, BindingMode.OneWay);

    /// <summary>
    /// The default details margin is 12 on the sides, 4 above and 16 below, so it sits closer to
    /// the content above it than the quick-task area does.
    /// </summary>
    public static readonly BindableProperty DetailsContentMarginProperty = BindableProperty.Create(
        nameof(DetailsContentMargin), typeof(Thickness), typeof(Widget), defaultValue: new Thickness(12, 4, 12, 16),
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty HeaderIconProperty = BindableProperty.Create(nameof(HeaderIcon), typeof(Icons),
        typeof(Widget), defaultValue: Icons.Default, defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty HeaderIconContentProperty = BindableProperty.Create(
        nameof(HeaderIconContent), typeof(View), typeof(Widget), null, BindingMode.OneWay);

    public static readonly BindableProperty IsContentVisibleProperty = BindableProperty.Create(
        nameof(IsContentVisible), typeof(bool), typeof(Widget), true, BindingMode.OneWay);

    /// <summary>
    /// This starts false and this class only ever sets it to true, inside the ViewModel setter when
    /// DetailsContent is non-null.
    /// </summary>
    public static readonly BindableProperty IsDetailsContainerVisibleProperty = BindableProperty.Create(
        nameof(IsDetailsContainerVisible), typeof(bool), typeof(Widget), defaultValue: false,
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty IsQuickTaskContainerVisibleProperty = BindableProperty.Create(
        nameof(IsQuickTaskContainerVisible), typeof(bool), typeof(Widget), defaultValue: true,
        BindingMode.OneWay);

    public static readonly BindableProperty IsAdditionalHeaderContainerVisibleProperty = BindableProperty.Create(
        nameof(IsAdditionalHeaderContainerVisible), typeof(bool), typeof(Widget), defaultValue: true,
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty IsSecondaryActionsIconVisibleProperty = BindableProperty.Create(
        nameof(IsSecondaryActionsIconVisible), typeof(bool), typeof(Widget), defaultValue: true,
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty IsHeaderIconContentVisibleProperty = BindableProperty.Create(
        nameof(IsHeaderIconContentVisible), typeof(bool), typeof(Widget), defaultValue: false,
        defaultBindingMode: BindingMode.OneWay);

    public static readonly BindableProperty HasExtraOptionsProperty = BindableProperty.Create(
        "HasExtraOptions", typeof(bool), typeof(Widget), defaultValue: false,
        defaultBindingMode: BindingMode.OneWay);

    /// <summary>
    /// This stays null until the binding context becomes an IWidgetViewModel. CanExecuteAction and
    /// ExecuteAction dereference it, so calling either one before then throws a
    /// NullReferenceException.
    /// </summary>
    private IWidgetViewModel _viewModel;

    /// <summary>
    /// This reads the view model on every access and caches nothing, so it always reflects the view
    /// model's current state.
    /// </summary>
    public bool CanExecuteAction => ViewModel.CanExecuteAction;

    public Icons HeaderIcon
    {
        get => (Icons) GetValue(HeaderIconProperty);
        set => SetValue(HeaderIconProperty, value);
    }

    public View HeaderIconContent
    {
        get => (View) GetValue(HeaderIconContentProperty);
        set => SetValue(HeaderIconContentProperty, value);
    }

    public View AdditionalHeaderContent
    {
        get => (View) GetValue(AdditionalHeaderContentProperty);
        set => SetValue(AdditionalHeaderContentProperty, value);
    }

    public View QuickTaskContent
    {
        get => (View) GetValue(QuickTaskContentProperty);
        set => SetValue(QuickTaskContentProperty, value);
    }

    public Thickness QuickTaskMargin
    {
        get => (Thickness) GetValue(QuickTaskMarginProperty);
        set => SetValue(QuickTaskMarginProperty, value);
    }

    public View DetailsContent
    {
        get => (View) GetValue(DetailsContentProperty);
        set => SetValue(DetailsContentProperty, value);
    }

    public Thickness DetailsContentMargin
    {
        get => (Thickness) GetValue(DetailsContentMarginProperty);
        set => SetValue(DetailsContentMarginProperty, value);
    }

    public bool IsContentVisible
    {
        get => (bool) GetValue(IsContentVisibleProperty);
        set => SetValue(IsContentVisibleProperty, value);
    }

    public bool IsDetailsContainerVisible
    {
        get => (bool) GetValue(IsDetailsContainerVisibleProperty);
        set => SetValue(IsDetailsContainerVisibleProperty, value);
    }

    public bool IsHeaderIconContentVisible
    {
        get => (bool) GetValue(IsHeaderIconContentVisibleProperty);
        set => SetValue(IsHeaderIconContentVisibleProperty, value);
    }

    public bool IsQuickTaskContainerVisible
    {
        get => (bool) GetValue(IsQuickTaskContainerVisibleProperty);
        set => SetValue(IsQuickTaskContainerVisibleProperty, value);
    }

    public bool IsAdditionalHeaderContainerVisible
    {
        get => (bool) GetValue(IsAdditionalHeaderContainerVisibleProperty);
        set => SetValue(IsAdditionalHeaderContainerVisibleProperty, value);
    }

    public bool IsSecondaryActionsIconVisible
    {
        get => (bool) GetValue(IsSecondaryActionsIconVisibleProperty);
        set => SetValue(IsSecondaryActionsIconVisibleProperty, value);
    }

    public IWidgetViewModel ViewModel
    {
        get => _viewModel;
        // A slot view assigned after this setter runs does not receive the model, so slot content
        // must be set before the binding context arrives. Otherwise that view keeps whatever
        // context it inherited.
        protected set
        {
            _viewModel = value;

            if (HeaderIconContent != null)
            {
                HeaderIconContent.BindingContext = value;
            }

            if (AdditionalHeaderContent != null)
            {
                AdditionalHeaderContent.BindingContext = value;
            }

            if (QuickTaskContent != null)
            {
                QuickTaskContent.BindingContext = value;
            }

            if (DetailsContent != null)
            {
                DetailsContent.BindingContext = value;
                // Details content becomes visible only once a view model is present, so an unbound
                // widget keeps its details area hidden even when content is defined.
                IsDetailsContainerVisible = true;
            }

            // This runs last, so overrides can rely on every slot already being bound to the new
            // model.
            OnViewModelChanged();
        }
    }

    protected Widget()
    {
        InitializeComponent();
        // The background is made transparent after InitializeComponent runs, so this value takes
        // effect instead of any background the component set up there.
        BackgroundColor = Colors.Transparent;
    }

    /// <summary>
    /// This is virtual so subclasses can wrap or replace the call. The base version returns
    /// whatever the view model's ExecuteAction returns.
    /// </summary>
    public virtual bool ExecuteAction()
    {
        return ViewModel.ExecuteAction();
    }

    protected override void OnBindingContextChanged()
    {
        // A context that is not an IWidgetViewModel, including null, is ignored, and the previous
        // ViewModel stays in place.
        if (BindingContext is IWidgetViewModel viewModel)
        {
            ViewModel = viewModel;
        }

        // ViewModel is updated before the base call, which raises BindingContextChanged, so
        // handlers of that event already see the new model and its bound slots.
        base.OnBindingContextChanged();
    }

    /// <summary>
    /// This empty hook lets subclasses react after each ViewModel assignment, including a repeat of
    /// the same instance.
    /// </summary>
    protected virtual void OnViewModelChanged()
    {
    }
}
