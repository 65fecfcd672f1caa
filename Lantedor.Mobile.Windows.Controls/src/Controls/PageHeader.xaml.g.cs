using System;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.UI.Converters;
using Lantedor.Mobile.UI.Effects;
using Lantedor.Mobile.Windows.Controls.Converters;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;

namespace Lantedor.Mobile.Windows.Controls.Controls;

public partial class PageHeader : global::Lantedor.Mobile.UI.Components.ExtendedContentView
{
	/// <summary>Backing store for the NegativeActionCommand */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty NegativeActionCommandProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(NegativeActionCommand),
			returnType: typeof(global::System.Windows.Input.ICommand),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(global::System.Windows.Input.ICommand),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: OnNegativeActionCommandPropertyChanged);

	/// <summary>Backing store for the NegativeActionCommandParameter */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty NegativeActionCommandParameterProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(NegativeActionCommandParameter),
			returnType: typeof(object),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(object),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	/// <summary>Backing store for the NegativeActionCommandCanExecute */</summary>
	private static readonly global::Microsoft.Maui.Controls.BindableProperty NegativeActionCommandCanExecuteProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(NegativeActionCommandCanExecute),
			returnType: typeof(bool),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: true,
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	/// <summary>Backing store for the NegativeActionText */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty NegativeActionTextProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(NegativeActionText),
			returnType: typeof(string),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(string),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	/// <summary>Backing store for the Title */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty TitleProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(Title),
			returnType: typeof(string),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(string),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	/// <summary>Backing store for the TitleIcon */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty TitleIconProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(TitleIcon),
			returnType: typeof(global::Lantedor.Client.Enums.Icons),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(global::Lantedor.Client.Enums.Icons),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	/// <summary>Backing store for the TitleClickCommand */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty TitleClickCommandProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(TitleClickCommand),
			returnType: typeof(global::System.Windows.Input.ICommand),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(global::System.Windows.Input.ICommand),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: OnTitleClickCommandPropertyChanged);

	/// <summary>Backing store for the TitleClickCommandParameter */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty TitleClickCommandParameterProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(TitleClickCommandParameter),
			returnType: typeof(object),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(object),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	/// <summary>Backing store for the TitleClickCommandCanExecute */</summary>
	private static readonly global::Microsoft.Maui.Controls.BindableProperty TitleClickCommandCanExecuteProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(TitleClickCommandCanExecute),
			returnType: typeof(bool),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(bool),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	/// <summary>Backing store for the PositiveActionCommand */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty PositiveActionCommandProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(PositiveActionCommand),
			returnType: typeof(global::System.Windows.Input.ICommand),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(global::System.Windows.Input.ICommand),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: OnPositiveActionCommandPropertyChanged);

	/// <summary>Backing store for the PositiveActionCommandParameter */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty PositiveActionCommandParameterProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(PositiveActionCommandParameter),
			returnType: typeof(object),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(object),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	/// <summary>Backing store for the PositiveActionCommandCanExecute */</summary>
	private static readonly global::Microsoft.Maui.Controls.BindableProperty PositiveActionCommandCanExecuteProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(PositiveActionCommandCanExecute),
			returnType: typeof(bool),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: true,
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	/// <summary>Backing store for the PositiveActionText */</summary>
	public static readonly global::Microsoft.Maui.Controls.BindableProperty PositiveActionTextProperty =
		Microsoft.Maui.Controls.BindableProperty.Create(
			propertyName: nameof(PositiveActionText),
			returnType: typeof(string),
			declaringType: typeof(global::Lantedor.Mobile.Windows.Controls.Controls.PageHeader),
			defaultValue: default(string),
			defaultBindingMode: Microsoft.Maui.Controls.BindingMode.TwoWay,
			propertyChanged: null);

	public global::System.Windows.Input.ICommand NegativeActionCommand
	{
		get => (global::System.Windows.Input.ICommand)GetValue(PageHeader.NegativeActionCommandProperty);
		set => SetValue(PageHeader.NegativeActionCommandProperty, value);
	}

	public object NegativeActionCommandParameter
	{
		get => GetValue(PageHeader.NegativeActionCommandParameterProperty);
		set => SetValue(PageHeader.NegativeActionCommandParameterProperty, value);
	}

	public bool NegativeActionCommandCanExecute
	{
		get => (bool)GetValue(PageHeader.NegativeActionCommandCanExecuteProperty);
		private set => SetValue(PageHeader.NegativeActionCommandCanExecuteProperty, value);
	}

	public string NegativeActionText
	{
		get => (string)GetValue(PageHeader.NegativeActionTextProperty);
		set => SetValue(PageHeader.NegativeActionTextProperty, value);
	}

	public string Title
	{
		get => (string)GetValue(PageHeader.TitleProperty);
		set => SetValue(PageHeader.TitleProperty, value);
	}

	public global::Lantedor.Client.Enums.Icons TitleIcon
	{
		get => (global::Lantedor.Client.Enums.Icons)GetValue(PageHeader.TitleIconProperty);
		set => SetValue(PageHeader.TitleIconProperty, value);
	}

	public global::System.Windows.Input.ICommand TitleClickCommand
	{
		get => (global::System.Windows.Input.ICommand)GetValue(PageHeader.TitleClickCommandProperty);
		set => SetValue(PageHeader.TitleClickCommandProperty, value);
	}

	public object TitleClickCommandParameter
	{
		get => GetValue(PageHeader.TitleClickCommandParameterProperty);
		set => SetValue(PageHeader.TitleClickCommandParameterProperty, value);
	}

	public bool TitleClickCommandCanExecute
	{
		get => (bool)GetValue(PageHeader.TitleClickCommandCanExecuteProperty);
		private set => SetValue(PageHeader.TitleClickCommandCanExecuteProperty, value);
	}

	public global::System.Windows.Input.ICommand PositiveActionCommand
	{
		get
		{
			return (global::System.Windows.Input.ICommand)GetValue(PageHeader.PositiveActionCommandProperty);
		}

		set
		{
			SetValue(PageHeader.PositiveActionCommandProperty, value);
		}
	}

	public object PositiveActionCommandParameter
	{
		get => GetValue(PageHeader.PositiveActionCommandParameterProperty);
		set => SetValue(PageHeader.PositiveActionCommandParameterProperty, value);
	}

	public bool PositiveActionCommandCanExecute
	{
		get => (bool)GetValue(PageHeader.PositiveActionCommandCanExecuteProperty);
		private set => SetValue(PageHeader.PositiveActionCommandCanExecuteProperty, value);
	}

	public string PositiveActionText
	{
		get => (string)GetValue(PageHeader.PositiveActionTextProperty);
		set => SetValue(PageHeader.PositiveActionTextProperty, value);
	}

	public PageHeader()
	{
		InitializeComponent();
	}

	private void SubscribeToPropertyChange(object oldValue, object newValue, EventHandler callback)
	{
		if (oldValue is System.Windows.Input.ICommand oldCommand)
		{
			oldCommand.CanExecuteChanged -= callback;
		}

		if (newValue is System.Windows.Input.ICommand newCommand)
		{
			newCommand.CanExecuteChanged += callback;
		}

		callback?.Invoke(this, EventArgs.Empty);
	}

	private static void OnNegativeActionCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var header = bindable as PageHeader;
		header?.SubscribeToPropertyChange(oldValue, newValue, header.OnNegativeActionCommandCanExecuteChanged);
	}

	private void OnNegativeActionCommandCanExecuteChanged(object sender, EventArgs eventArgs)
	{
		NegativeActionCommandCanExecute = NegativeActionCommand?.CanExecute(this) ?? true;
	}

	private static void OnTitleClickCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var header = bindable as PageHeader;
		header?.SubscribeToPropertyChange(oldValue, newValue, header.OnTitleClickCommandCanExecuteChanged);
	}

	private void OnTitleClickCommandCanExecuteChanged(object sender, EventArgs eventArgs)
	{
		TitleClickCommandCanExecute = TitleClickCommand?.CanExecute(this) ?? true;
	}

	private static void OnPositiveActionCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
	{
		var header = bindable as PageHeader;
		header?.SubscribeToPropertyChange(oldValue, newValue, header.OnPositiveActionCommandCanExecuteChanged);
	}

	private void OnPositiveActionCommandCanExecuteChanged(object sender, EventArgs eventArgs)
	{
		PositiveActionCommandCanExecute = PositiveActionCommand?.CanExecute(this) ?? true;
	}
}
