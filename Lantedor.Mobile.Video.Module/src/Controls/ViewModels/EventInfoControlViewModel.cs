/*
 * Holds the text shown for one event and a visibility flag, each set through SetProperty so that
 * bindings update. SetEventInfo copies the message, entity name and timestamp as given, but
 * resolves the origin. When the origin parses as a GUID, it asks the client for that entity and
 * shows its name instead. CloseCommand and Hide only clear IsVisible; nothing here sets it to
 * true.
 */
using System;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Video.Controls.ViewModels
{
	public class EventInfoControlViewModel : ViewModelBase
	{
		#region Fields

		private bool _isVisible;
		private string _message;
		private string _entityName;
		private string _eventTimestamp;
		private string _origin;

		#endregion

		#region Properties

		public bool IsVisible
		{
			get => _isVisible;
			set => SetProperty(ref _isVisible, value);
		}

		public string Message
		{
			get => _message;
			set => SetProperty(ref _message, value);
		}
		
		public string EntityName
		{
			get => _entityName;
			set => SetProperty(ref _entityName, value);
		}

		public string EventTimestamp
		{
			get => _eventTimestamp;
			set => SetProperty(ref _eventTimestamp, value);
		}

		public string Origin
		{
			get => _origin;
			set => SetProperty(ref _origin, value);
		}

		public IActionCommand CloseCommand { get; set; }

		#endregion

		public EventInfoControlViewModel(ICommandBuilder commandBuilder) : base(commandBuilder)
		{
			CloseCommand = commandBuilder.Build(ExecuteCloseCommand);
		}

		/// <summary>
		/// The three plain values are assigned before the await, so they are already set while the
		/// lookup is pending, and stay set if the lookup throws.
		/// </summary>
		public async Task SetEventInfo(IWorkspaceSecurityCenterClient workspaceSecurityCenterClient, string message, string origin, string timestamp, string entityName)
		{
			Message = message;
			EntityName = entityName;
			EventTimestamp = timestamp;
			// Example: an origin of "Front door" fails TryParse and is shown unchanged, with no
			// client call at all.
			if (Guid.TryParse(origin, out var originId))
			{
				var entity = await workspaceSecurityCenterClient.GetEntityAsync<IEntity>(originId);
				// When no entity is found, the origin text is shown as given.
				Origin = entity is not null ? entity.Name : origin;
			}
			else
			{
				Origin = origin;
			}
		}

		private void ExecuteCloseCommand()
		{
			Hide();
		}
		public void Hide()
		{
			IsVisible = false;
		}
	}
}
