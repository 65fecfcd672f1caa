/*
 * Read-only sign-in inputs: directory, user name, password and a disposable certificate context.
 */
namespace Lantedor.Mobile.Interfaces.Data;

public interface ILoginData
{
  string Directory { get; }

  string Username { get; }

  string Password { get; }

  IDisposable CertificateContext { get; }
}
