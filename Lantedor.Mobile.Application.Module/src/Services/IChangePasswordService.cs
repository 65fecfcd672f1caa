using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Application.Services
{
    /// <summary>
    /// Interactive password change; constraints come from the server so the new password is
    /// validated against its rules.
    /// </summary>
    internal interface IChangePasswordService
    {
        /// <summary>
        /// Try to change the password of a given username on specified directory.
        /// </summary>
        /// <param name="directory">Target directory.</param>
        /// <param name="username">Target username.</param>
        /// <param name="passwordConstraints">Server password constraints.</param>
        /// <returns>Whether the password was changed, along with an error message.</returns>
        Task<(bool Success, string Password)> TryChangePasswordAsync(string directory, string username, IPasswordConstraints passwordConstraints);
    }
}
