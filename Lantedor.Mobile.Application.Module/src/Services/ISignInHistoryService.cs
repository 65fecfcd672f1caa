using System;
using System.Collections.Generic;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.PersistentSettings;

namespace Lantedor.Mobile.Application.Services
{
    /// <summary>
    /// Stores previously used sign-in infos, most recent tracked by SignedInWith.
    /// </summary>
    public interface ISignInHistoryService
    {
        /// <summary>
        /// Gets all currently saved sign in infos.
        /// </summary>
        /// <returns>All currently saved sign in infos or an empty list.</returns>
        IEnumerable<SignInInfo> GetSignInHistory();

        /// <summary>
        /// Removes and refreshes the list of sign in infos based on the passed in info.
        /// </summary>
        /// <param name="signInInfo">To be removed.</param>
        void Remove(SignInInfo signInInfo);

        /// <summary>
        /// Creates or refresh an entry in the list of sign in infos based on the passed in info.
        /// </summary>
        /// <param name="signInInfo">To be saved.</param>
        void SignedInWith(SignInInfo signInInfo);

        /// <summary>
        /// Overwrites the history of sign in infos with the passed in argument.
        /// </summary>
        /// <param name="signInInfos">To replace the current sign in infos.</param>
        void OverwriteHistory(IEnumerable<SignInInfo> signInInfos);

        /// <summary>
        /// Replaces the <paramref name="currentSignInInfo"/> entry in the list of sign in infos with <paramref name="modifiedSignInInfo"/> content.
        /// If the signInInfo is not present already, it will not be added.
        /// </summary>
        /// <param name="currentSignInInfo">Current signin info to be found and replaced.</param>
        /// <param name="modifiedSignInInfo">Replacement.</param>
        void ModifyEntry(SignInInfo currentSignInInfo, SignInInfo modifiedSignInInfo);

        /// <summary>
        /// Gets the last signed in with sign in info based on a <paramref name="filter"/>. Returned value can be null.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns>The last signed in with sign in info based on a <paramref name="filter"/>. Returned value can be null.</returns>
        SignInInfo GetLastSignedInWith(Func<SignInInfo, bool> filter = null);

        /// <summary>
        /// Sets the <paramref name="allowSavingFilter"/> in order to override default allow saving implementation.
        /// </summary>
        /// <param name="allowSavingFilter">The filter.</param>
        void SetAllowSavingFilter(Func<SignInInfo, bool> allowSavingFilter);

        /// <summary>
        /// Raised after a sign-in info is recorded, so views can refresh the history.
        /// </summary>
        event EventHandler OnSignedInWithSignInInfo;
    }
}
