using Lantedor.Mobile.Interfaces.Data;
using System;

namespace Lantedor.Mobile.Application.Pages.Login
{
    /// <summary>
    /// Credentials collected by the login page.
    /// </summary>
    public class LoginData : ILoginData
    {
        public string Directory { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public IDisposable CertificateContext { get; set; }
    }
}
