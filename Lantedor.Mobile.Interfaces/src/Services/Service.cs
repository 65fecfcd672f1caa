/*
 * Holds two types. FeatureItem is a bindable description of one app feature: its version, name,
 * date, description and a new flag, plus two plain id properties.
 * LogonServiceStateChangedEventArgs reports a logon service state together with the last
 * connection error text.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Action;
using Lantedor.Sdk.Rest.Client.Client.Args;
using Lantedor.Sdk.Rest.Client.Client.Event;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Graphics;
using System;
using System.ComponentModel;

namespace Lantedor.Mobile.Interfaces.Services;

public sealed class FeatureItem : Bindable, IFeatureItem
{
	/// <summary>
	/// UniqueId and FeatureId are plain auto-properties and do not go through SetProperty, unlike
	/// the properties backed by fields below.
	/// </summary>
	public int UniqueId { get; set; }

	private string _introducedInVersion;

	public string IntroducedInVersion
	{
		get => _introducedInVersion;
		set
		{
			// Each setter stores the value through the Bindable base's SetProperty rather than
			// assigning the backing field directly.
			SetProperty(ref _introducedInVersion, value);
		}
	}

	private string _featureName;

	public string FeatureName
	{
		get => _featureName;
		set
		{
			SetProperty(ref _featureName, value);
		}
	}

	private DateTime _date;
	
	public DateTime Date
	{
		get => _date;
		set
		{
			SetProperty(ref _date, value);
		}
	}

	private string _description;

	public string Description
	{
		get => _description;
		set
		{
			SetProperty(ref _description, value);
		}
	}
	
	private bool _isNew;

	public bool IsNew
	{
		get => _isNew;
		set
		{
			SetProperty(ref _isNew, value);
		}
	}
	
	public string FeatureId { get; set; }

	/// <summary>
	/// Returns FeatureName, which is null until it has been set.
	/// </summary>
	public override string ToString()
	{
		return FeatureName;
	}
}

public class LogonServiceStateChangedEventArgs : EventArgs
{
	/// <summary>
	/// The error text is passed alongside the new state, and both are fixed once the args are
	/// built.
	/// </summary>
	public LogonServiceStateChangedEventArgs(LogonServiceState state, string lastConnectionError)
	{
		State = state;
		LastConnectionError = lastConnectionError;
	}

	public LogonServiceState State { get; }	
	public string LastConnectionError { get; }
}
