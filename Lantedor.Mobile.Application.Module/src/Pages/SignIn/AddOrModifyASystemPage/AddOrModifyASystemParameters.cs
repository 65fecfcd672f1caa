/*
 * Carries the inputs for opening the add-or-modify page, and through the inherited task completion
 * it offers a way to hand back the resulting SignInInfo. The private constructor leaves the two
 * factories as the only way to build it.
 */
using System.Threading.Tasks;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.Pages.SignIn.Enums;
using Lantedor.Mobile.Core.Navigation;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Application.Pages.SignIn.AddOrModifyASystemPage
{
    public sealed class AddOrModifyASystemParameters : TaskCompletionNavigationParameters<SignInInfo>
    {
        public SignInInfo SignInInfoToModify { get; }
        public TokenInfo TokenInfoToModify { get; }
        public AddOrModifyASystemObjective Objective { get; }
        /// <summary>
        /// Exposes the inherited TaskCompletion under this name; both refer to the same source.
        /// </summary>
        public TaskCompletionSource<SignInInfo> TheAddedOrModifiedSystemInfoTaskCompletion => TaskCompletion;

        private AddOrModifyASystemParameters(SignInInfo signInInfoToModify, TokenInfo tokenInfoToModify, AddOrModifyASystemObjective objective)
        {
            SignInInfoToModify = signInInfoToModify;
            TokenInfoToModify = tokenInfoToModify;
            Objective = objective;
        }

        /// <summary>
        /// Uses a fresh SignInInfo and no token, so the reducer opens server entry with that info's
        /// directory.
        /// </summary>
        public static AddOrModifyASystemParameters AddSystemParameters()
        {
            return new AddOrModifyASystemParameters(new SignInInfo(), null, AddOrModifyASystemObjective.CreateNewSystem);
        }

        /// <summary>
        /// The objective passes through unchecked. Only CreateNewSystem leads to server entry; any
        /// other value starts at user entry.
        /// </summary>
        public static AddOrModifyASystemParameters ModifySystemParameters(SignInInfo signInInfoToModify, TokenInfo tokenInfoToModify, AddOrModifyASystemObjective objective)
        {
            return new AddOrModifyASystemParameters(signInInfoToModify, tokenInfoToModify, objective);
        }
    }
}
