/*
 * Shows the entity that a field value refers to. When Container or Value changes, RefreshAsync
 * reads the value as a Guid or a Guid string, loads the entity through a client resolved from
 * Container, and sets Icon and Text from it. The loaded entity is kept in _entity for OpenCommand.
 * If that entity is a camera and the user holds the required privilege, the command opens the
 * camera; otherwise a toast reports insufficient privilege.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using CommunityToolkit.Maui.Views;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.UI;
using Microsoft.Extensions.Logging;
using DryIoc;
using IContainer = DryIoc.IContainer;
using FieldValue = Lantedor.Mobile.Interfaces.Data.FieldValue;
using Microsoft.Maui.Controls;
using Lantedor.Resources;
using Lantedor.Mobile.UI.Components;
using System.Collections.Generic;

namespace Lantedor.Mobile.Correlation.Controls.Views;

public partial class FieldEntity : ExtendedContentView
{
	public static readonly BindableProperty ContainerProperty = BindableProperty.Create(
		nameof(Container), 
		typeof(IContainer), 
		typeof(FieldEntity), 
		null, 
		BindingMode.OneWay, 
		propertyChanged: OnPropertyContainerChanged);

	public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(FieldEntity), null, BindingMode.OneWay);

	public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(FieldEntity), null, BindingMode.OneWay);

	public static readonly BindableProperty ValueProperty = BindableProperty.Create(
		nameof(Value),
		typeof(FieldValue),
		typeof(FieldEntity),
		null,
		BindingMode.OneWay,
		propertyChanged: OnPropertyValueChanged);

	private readonly ILogger _logger;
	/// <summary>
	/// Holds the entity from the last successful lookup and stays null until then. OpenCommand acts
	/// only when this is a camera.
	/// </summary>
	private IEntity? _entity;

	public IContainer Container
	{
		get => (IContainer)GetValue(ContainerProperty);
		set => SetValue(ContainerProperty, value);
	}

	public string Icon
	{
		get => (string)GetValue(IconProperty);
		set => SetValue(IconProperty, value);
	}

	public ICommand OpenCommand { get; }

	public string Text
	{
		get => (string)GetValue(TextProperty);
		set => SetValue(TextProperty, value);
	}

	public FieldValue Value
	{
		get => (FieldValue)GetValue(ValueProperty);
		set => SetValue(ValueProperty, value);
	}

	public FieldEntity()
	{
		// These services come from the global resolver because the bound Container is still null
		// while the constructor runs.
		_logger = Lantedor.Mobile.Core.Container.InstanceResolver.Resolve<ILogger<FieldEntity>>();
		OpenCommand = Lantedor.Mobile.Core.Container.InstanceResolver.Resolve<ICommandBuilder>().Build(OnCommandOpenExecuteAsync);
		InitializeComponent();
	}

	private async Task OnCommandOpenExecuteAsync()
	{
		try
		{
			if (_entity is ICameraEntity camera)
			{
				// Checks a single fixed privilege id before opening; without it, the toast branch
				// runs instead.
				var hasAccess = await camera.HasPrivilegesAsync(new List<Guid> { new Guid("{6ab50ae5-c1b0-4c68-b95d-f5d31b1f6911}") });
				if (hasAccess)
				{
					// ReturnDefault yields null for a missing service, so nothing opens and no
					// exception is thrown.
					var cameraPresenterService = Container?.Resolve<ICameraPresenterService>(IfUnresolved.ReturnDefault);
					if (cameraPresenterService != null)
					{
						await cameraPresenterService.ShowCameraFromEntities([camera]);
					}
					
				}
				else
				{
					var toastService = Container?.Resolve<IToastMessageService>(IfUnresolved.ReturnDefault);
					toastService?.DisplayShortToast(ResourcesProvider.GetString("STR_INSUFFICIENT_PRIVILEGE_TO_VIEW_CAMERA"));
				}
			}
		}
		catch (Exception e)
		{
			// Failures while opening are logged, so the command never throws to the UI.
			_logger.LogError(e, "An error has occurred while opening video player");
		}
	}

	private void OnContainerChanged()
	{
		// Property callbacks are synchronous, so the refresh starts without being awaited.
		RefreshAsync().FireAndForget();
	}

	private void OnValueChanged()
	{
		RefreshAsync().FireAndForget();
	}

	private async Task RefreshAsync()
	{
		// Runs only while no entity is loaded and both Container and Value are set. A failed
		// lookup leaves _entity null, so a later change retries it. After one success, further
		// Value changes do not reload the entity.
		if (_entity == null && Container != null && Value != null)
		{
			string? icon = null;
			string? text = null;
			IEntity? entity = null;
			var client = Container.Resolve<IWorkspaceSecurityCenterClient>(IfUnresolved.ReturnDefault);
			if (client != null)
			{
				// Stays Guid.Empty when the value is neither a Guid nor a parseable string, such
				// as "abc". In that case no lookup happens and Icon and Text are cleared.
				var entityId = Guid.Empty;
				if (Value?.Value is Guid guid)
				{
					entityId = guid;
				}
				else if (Value?.Value is string stringValue && Guid.TryParse(stringValue, out var id))
				{
					entityId = id;
				}

				if (entityId != Guid.Empty)
				{
					// Requests the camera columns so that a camera entity arrives with these
					// properties loaded.
					var columns = new string[]
					{
						nameof(ICameraEntity.CameraSubType),
						nameof(ICameraEntity.IsFederatedDirectory),
						nameof(ICameraEntity.IsPrivacyProtected)
					};
					entity = await client.GetEntityAsync<IEntity>(entityId, columns);
					if (entity != null)
					{
						var iconResolver = Container.Resolve<IIconResolverService>(IfUnresolved.ReturnDefault);
						if (iconResolver != null)
						{
							var value = await iconResolver.GetFirstIconAsync(this, entity);
							// If the resolver finds no icon, the default value is passed to
							// GetIcon.
							icon = IconExtension.GetIcon(value.GetValueOrDefault(), true);
						}
						text = entity.Name;
					}
				}
			}
			// These are assigned even when the lookup fails, which resets Icon and Text to null.
			Icon = icon;
			Text = text;
			_entity = entity;
		}
	}

	private static void OnPropertyContainerChanged(BindableObject bindable, object oldValue, object newValue)
	{
		(bindable as FieldEntity)?.OnContainerChanged();
	}

	private static void OnPropertyValueChanged(BindableObject bindable, object oldValue, object newValue)
	{
		(bindable as FieldEntity)?.OnValueChanged();
	}
}
