using System;

namespace Lantedor.Mobile.Application.Services;

/// <summary>
/// Thrown when the user could not prove who they are, such as a failed biometrics check before
/// signing in.
/// </summary>
public sealed class UserNotAuthorizedException : Exception
{
    public UserNotAuthorizedException(string message)
        : base(message)
    {
    }
}
