/*
 * Checks a sign-in entry against the directory and username the settings may enforce; each
 * enforced value must match ignoring case and unenforced ones are ignored, so with nothing
 * enforced every entry, even null, passes.
 */
using System;
using Lantedor.Mobile.Application.Data;
using Lantedor.Mobile.Application.PersistentSettings;

namespace Lantedor.Mobile.Application.Extensions
{
    public static class ApplicationPersistentSettingsExtensions
    {
        public static bool IsSignInInfoRespectingEnforcedValues(this IApplicationPersistentSettings applicationPersistentSettings, SignInInfo signInInfo)
        {
            return (!applicationPersistentSettings.DirectoryNameEnforced || string.Equals(applicationPersistentSettings.DirectoryName, signInInfo?.Directory, StringComparison.OrdinalIgnoreCase)) 
                   && (!applicationPersistentSettings.UsernameEnforced || string.Equals(applicationPersistentSettings.Username, signInInfo?.Username, StringComparison.OrdinalIgnoreCase));
        }
    }
}
