/*
 * Exposes a camera's PTZ capabilities and commands to a control panel, forwarding each capability
 * from the model and treating a missing model as having no capability. PTZ moves go to the model's
 * HandlePTZCommand and preset strings to GoToPreset, while the close and advanced toggles only
 * change local flags. SetPTZControllable and SetPTZSupport hand the camera objects to the model.
 * When the model reports a capability change, the two derived flags are raised again so bindings
 * see them.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Lantedor.Mobile.Core.Events;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Video.Interfaces;
using Lantedor.Mobile.Video.Interfaces.Models;
using Lantedor.Mobile.Video.Interfaces.ViewModels;

namespace Lantedor.Mobile.Video.Controls.ViewModels
{
	internal class PtzControlViewModel : ViewModelBase<IPtzControlModel>, IPtzControlViewModel
	{
		#region Properties
		public bool ShowAdvancedControls
		{
			get => _showAdvancedControls;
			set => SetProperty(ref _showAdvancedControls, value);
		}
		public bool Show
		{
			get => _show;
			set => SetProperty(ref _show, value);
		}
		#endregion

		#region Forwarded model properties
		public bool CanUseFocus => Model?.CanUseFocus ?? false;
		public bool CanUseIris => Model?.CanUseIris ?? false;
		public bool CanUsePanTilt => Model?.CanUsePanTilt ?? false;
		public bool CanUseZoom => Model?.CanUseZoom ?? false;
		public bool CanUsePresets => Model?.CanUsePresets ?? false;
		public bool CanUsePtz => Model?.CanUsePtz ?? false;
		public int PresetBase => Model?.PresetBase ?? 0;
		#endregion

		#region Derivative properties
		/// <summary>
		/// Needs PTZ and zoom plus focus or iris; for example, a PTZ camera with zoom and iris but
		/// no focus qualifies.
		/// </summary>
		public bool CanUseAdvancedControls => CanUsePtz && CanUseZoom && (CanUseFocus || CanUseIris);
		/// <summary>
		/// True for a device whose only controls are focus, iris or both, with no zoom, pan-tilt or
		/// presets.
		/// </summary>
		public bool CanOnlyFocusAndIris => (CanUseFocus || CanUseIris) && !CanUseZoom && !CanUsePanTilt && !CanUsePresets;
		#endregion

		#region Fields
		private bool _showAdvancedControls;
		private bool _show;
		#endregion

		#region Commands
		public ICommand PTZControlCommand { get; }
		public ICommand PresetCommand { get; }
		public ICommand CloseCommand { get; }
		public ICommand ShowAdvancedCommand { get; }
		#endregion

		public PtzControlViewModel(AppLifeCycleEvent appLifeCycleEvent, ICommandBuilder commandBuilder) : base(appLifeCycleEvent, commandBuilder)
		{
			// Built without event tracking, unlike the close and advanced-toggle commands.
			PTZControlCommand = commandBuilder.ThatOmitsEventTracking().Build<PTZCommand?>(ExecutePTZCommand);
			CloseCommand = commandBuilder.Build(ExecuteCloseCommand);
			ShowAdvancedCommand = commandBuilder.Build(ExecuteShowAdvancedCommand);
			// Observing PresetBase makes CanExecutePresetCommand re-evaluate whenever the base
			// changes.
			PresetCommand = commandBuilder.ThatObservesProperty(() => PresetBase).Build<string>(ExecutePresetCommand, CanExecutePresetCommand);
		}

		public override async Task InitializeAsync(NavigationParameters parameters)
		{
			await base.InitializeAsync(parameters);
			// Starts expanded only when zoom is absent but focus or iris is present, so in this
			// case CanUseAdvancedControls, which requires zoom, is false.
			ShowAdvancedControls = CanUsePtz && !CanUseZoom && (CanUseFocus || CanUseIris);
		}
		public void SetPTZControllable(IPTZControl ptzControl)
		{
			Model.SetPTZControllable(ptzControl);
		}

		public void SetPTZSupport(IPTZSupport ptzSupport)
		{
			Model.SetPTZSupport(ptzSupport);
		}

		protected override void OnModelPropertyChanged(string propertyName)
		{
			base.OnModelPropertyChanged(propertyName);

			// A change in any of these five capabilities can flip both derived flags, so both are
			// raised together.
			if (propertyName is "CanUseFocus" or "CanUseIris" or "CanUsePanTilt" or "CanUsePresets" or "CanUseZoom")
			{
				RaisePropertyChanged(nameof(CanOnlyFocusAndIris));
				RaisePropertyChanged(nameof(CanUseAdvancedControls));
			}
		}

		private void ExecuteShowAdvancedCommand()
		{
			ShowAdvancedControls = !ShowAdvancedControls;
		}

		private void ExecuteCloseCommand()
		{
			Show = false;
		}

		private bool CanExecutePresetCommand(string parameter)
		{
			// Non-numeric parameters stay enabled, but ExecutePresetCommand ignores them; numeric
			// ones must be at least PresetBase. With a base of 1, "0" is disabled and "3" is
			// enabled.
			return !int.TryParse(parameter, out var preset) || preset >= PresetBase;
		}

		private void ExecutePresetCommand(string parameter)
		{
			if (int.TryParse(parameter, out var preset))
			{
				Model.GoToPreset(preset);
			}
		}

		private void ExecutePTZCommand(PTZCommand? ptzCommand)
		{
			// A null parameter is ignored.
			if (ptzCommand.HasValue)
			{
				Model.HandlePTZCommand(ptzCommand.Value);
			}
		}
	}
}
