/*
 * Logon states with explicit values: LoggedOff 0, LoggingOn 1, LoggedOn 2.
 */
namespace Lantedor.Mobile.Interfaces.Services;

public enum LogonServiceState
{
    LoggedOff = 0,
    LoggingOn = 1,
    LoggedOn = 2,
}
