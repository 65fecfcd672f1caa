using System;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    /// <summary>
    /// Exception thrown when trying to open a session, if the password has expired.
    /// </summary>
    public class PasswordExpiredException : Exception
    {
    }
}
