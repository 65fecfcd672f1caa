/*
 * Wraps a picker with bindable text, values, selection, font size, arrow visibility and a tap
 * command, backed by services resolved from the container in the constructor. The constructor
 * builds a default Command whose execution moves focus to the inner picker on the main thread
 * without waiting for it. Dispose releases the command builder that produced that command.
 */
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls;
using System;
using System.Collections;
using System.Windows.Input;

namespace Lantedor.Mobile.UI.Components
{
	public sealed partial class PickerControl : IDisposable
	{
		private readonly IThreadService _threadService;
		private readonly ILogger _logger;
		private readonly ICommandBuilder _commandBuilder;

		/// <summary>
		/// All bindable properties flow one way from source to control; IsArrowVisible defaults to
		/// true and RightFontSize to 14.0.
		/// </summary>
		public static readonly BindableProperty IsArrowVisibleProperty = BindableProperty.Create(
			nameof(IsArrowVisible), typeof(bool), typeof(PickerControl), true, BindingMode.OneWay);

		public static readonly BindableProperty PickerValuesProperty = BindableProperty.Create(
			nameof(PickerValues), typeof(IList), typeof(PickerControl), null, BindingMode.OneWay);

		public static readonly BindableProperty RightFontSizeProperty = BindableProperty.Create(
			nameof(RightFontSize), typeof(double), typeof(PickerControl), 14.0, BindingMode.OneWay);

		public static readonly BindableProperty SelectedValueProperty = BindableProperty.Create(
			nameof(SelectedValue), typeof(object), typeof(PickerControl), null, BindingMode.OneWay);

		public static readonly BindableProperty TextProperty = BindableProperty.Create(
			nameof(Text), typeof(string), typeof(PickerControl), null, BindingMode.OneWay);

		public static readonly BindableProperty CommandProperty = BindableProperty.Create(
			nameof(Command), typeof(ICommand), typeof(PickerControl), null, BindingMode.OneWay);

		public bool IsArrowVisible
		{
			get => (bool)GetValue(IsArrowVisibleProperty);
			set => SetValue(IsArrowVisibleProperty, value);
		}

		/// <summary>
		/// Not a bindable property: it reads and writes the inner picker directly, so it only works
		/// once InitializeComponent has created _picker.
		/// </summary>
		public BindingBase ItemDisplayBinding
		{
			get => _picker.ItemDisplayBinding;
			set => _picker.ItemDisplayBinding = value;
		}

		public IList PickerValues
		{
			get => (IList)GetValue(PickerValuesProperty);
			set => SetValue(PickerValuesProperty, value);
		}

		public double RightFontSize
		{
			get => (double)GetValue(RightFontSizeProperty);
			set => SetValue(RightFontSizeProperty, value);
		}

		public object SelectedValue
		{
			get => GetValue(SelectedValueProperty);
			set => SetValue(SelectedValueProperty, value);
		}

		public string Text
		{
			get => (string)GetValue(TextProperty);
			set => SetValue(TextProperty, value);
		}

		public ICommand Command
		{
			get => (ICommand)GetValue(CommandProperty);
			set => SetValue(CommandProperty, value);
		}

		public PickerControl()
		{
			_threadService = InstanceResolver.Resolve<IThreadService>();
			_logger = InstanceResolver.Resolve<ILogger<PickerControl>>();
			_commandBuilder = InstanceResolver.Resolve<ICommandBuilder>();
			// Sets the default tap command before the XAML loads; any Command value set or bound
			// later replaces it.
			Command = _commandBuilder.Build(OnCommandTapExecute);
			InitializeComponent();
		}

		private void OnCommandTapExecute()
		{
			// The returned task is not awaited; the handler passed to OnException logs the
			// failure.
			_threadService.InvokeOnMainThreadAsync(() => FocusPicker()).OnException(exception => _logger.LogError(exception, "Error while refocusing on picker")).FireAndForget();
		}

		private void FocusPicker()
		{
			// Unfocusing first means a tap on an already focused picker still reaches a fresh
			// Focus call.
			if (_picker.IsFocused)
			{
				_picker.Unfocus();
			}
			_picker.Focus();
		}

		public void Dispose()
		{
			// Only the command builder is disposed; the Command property keeps its current value.
			_commandBuilder.Dispose();
		}
	}
}
