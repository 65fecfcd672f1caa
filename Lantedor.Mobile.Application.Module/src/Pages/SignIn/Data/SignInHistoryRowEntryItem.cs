/*
 * Wraps one saved sign-in entry as a bindable history row. Display text comes from the wrapped
 * SignInInfo, while ServerStatus and IsBeingLoggedInto notify the UI through SetProperty. Rows are
 * built only through Create, and they take resolved statuses through TryUpdateStatus.
 */
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Pages.SignIn.LandingPage.SideEffects;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Enums;

namespace Lantedor.Mobile.Application.Pages.SignIn.Data;

public sealed class SignInHistoryRowEntryItem : Bindable
{
	#region Private Members
	private bool _isBeingLoggedInto = false;
	private ServerStatus _serverStatus;
	#endregion

	#region Public Properties
	public SignInInfo SignInInfo { get; private set; }
	/// <summary>
	/// The alias takes priority, and a null Alias falls back to Directory.
	/// </summary>
	public string SystemDisplayName => SignInInfo.Alias ?? SignInInfo.Directory;
	public ServerStatus ServerStatus
	{
		get => _serverStatus;
		set => SetProperty(ref _serverStatus, value);
	}

	public bool IsBeingLoggedInto
	{
		get => _isBeingLoggedInto;
		set => SetProperty(ref _isBeingLoggedInto, value);
	}
	public bool HasAlias => SignInInfo.Alias is not null;
	#endregion

    #region Constructor / Destructor
	private SignInHistoryRowEntryItem(SignInInfo signInInfo, ServerStatus serverStatus)
		: base()
	{
		SignInInfo = signInInfo;
        ServerStatus = serverStatus;
	}

	public static SignInHistoryRowEntryItem Create(SignInInfo signInInfo, ServerStatus serverStatus = ServerStatus.Unknown) => new (signInInfo, serverStatus);
    #endregion

    #region Public members
	/// <summary>
	/// Matches on Directory only, so a status for another directory leaves this row unchanged.
	/// </summary>
	internal void TryUpdateStatus(ResolvedServerStatus resolvedServerStatus)
    {
        if (SignInInfo.Directory == resolvedServerStatus.Directory)
        {
	        ServerStatus = resolvedServerStatus.ServerStatus;
        }
    }
	
	/// <summary>
	/// Compares only the shown fields, so entries that differ elsewhere still count as the same
	/// display.
	/// </summary>
	internal bool HasSameDisplayAs(SignInInfo signInInfo)
	{
		return SignInInfo.Directory == signInInfo.Directory && SignInInfo.Username == signInInfo.Username &&
		       SignInInfo.Alias == signInInfo.Alias;
	}

	#endregion
}
