/*
 * Declares a set of bindable properties that describe a main action and optional actions for this
 * view, so a page or view model can drive its content through data binding. Each property pairs a
 * static BindableProperty registration with a CLR wrapper that reads and writes through GetValue
 * and SetValue. Every registration sets two-way as its default binding mode.
 */
using System.Windows.Input;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Windows.Controls.Controls;


public partial class MultiselectionActionView : ExtendedContentView
{
	public MultiselectionActionView()
	{
		// Builds the element tree from the paired XAML markup; named child elements are assigned
		// during this call, so they must not be touched before it runs.
		InitializeComponent();
	}

    /// <summary>
    /// Defaults to false. Because it is two-way, a binding to this property also pushes changes
    /// made on the view back to its source.
    /// </summary>
    public static BindableProperty ShowMainActionProperty = BindableProperty.Create(nameof(ShowMainAction), typeof(bool), typeof(MultiselectionActionView), false, BindingMode.TwoWay);
    public bool ShowMainAction { get => (bool)GetValue(ShowMainActionProperty); set => SetValue(ShowMainActionProperty, value); }

    /// <summary>
    /// Defaults to null until a command is bound.
    /// </summary>
    public static BindableProperty MainCommandProperty = BindableProperty.Create(nameof(MainCommand), typeof(ICommand), typeof(MultiselectionActionView), default(ICommand), BindingMode.TwoWay);
    public ICommand MainCommand { get => (ICommand)GetValue(MainCommandProperty); set => SetValue(MainCommandProperty, value); }

    /// <summary>
    /// Text and icon default to an empty string rather than null.
    /// </summary>
    public static BindableProperty MainActionTextProperty = BindableProperty.Create(nameof(MainActionText), typeof(string), typeof(MultiselectionActionView), "", BindingMode.TwoWay);
    public string MainActionText { get => (string)GetValue(MainActionTextProperty); set => SetValue(MainActionTextProperty, value); }

    public static BindableProperty MainActionIconProperty = BindableProperty.Create(nameof(MainActionIcon), typeof(string), typeof(MultiselectionActionView), "", BindingMode.TwoWay);
    public string MainActionIcon { get => (string)GetValue(MainActionIconProperty); set => SetValue(MainActionIconProperty, value); }

    public static BindableProperty UniqueOptionalActionNameProperty = BindableProperty.Create(nameof(UniqueOptionalActionName), typeof(string), typeof(MultiselectionActionView), "", BindingMode.TwoWay);
    public string UniqueOptionalActionName { get => (string)GetValue(UniqueOptionalActionNameProperty); set => SetValue(UniqueOptionalActionNameProperty, value); }

    /// <summary>
    /// The one-action and multiple-action flags are separate properties with false defaults, and
    /// nothing here keeps them mutually exclusive, so the binding source must set them
    /// consistently.
    /// </summary>
    public static BindableProperty HasMultipleOptionalActionsProperty = BindableProperty.Create(nameof(HasMultipleOptionalActions), typeof(bool), typeof(MultiselectionActionView), false, BindingMode.TwoWay);
    public bool HasMultipleOptionalActions { get => (bool)GetValue(HasMultipleOptionalActionsProperty); set => SetValue(HasMultipleOptionalActionsProperty, value); }

    public static BindableProperty HasOneOptionalActionProperty = BindableProperty.Create(nameof(HasOneOptionalAction), typeof(bool), typeof(MultiselectionActionView), false, BindingMode.TwoWay);
    public bool HasOneOptionalAction { get => (bool)GetValue(HasOneOptionalActionProperty); set => SetValue(HasOneOptionalActionProperty, value); }

    /// <summary>
    /// Defaults to null until a command is bound, like the main command.
    /// </summary>
    public static BindableProperty OptionalActionsCommandProperty = BindableProperty.Create(nameof(OptionalActionsCommand), typeof(ICommand), typeof(MultiselectionActionView), default(ICommand), BindingMode.TwoWay);
    public ICommand OptionalActionsCommand { get => (ICommand)GetValue(OptionalActionsCommandProperty); set => SetValue(OptionalActionsCommandProperty, value); }

}
