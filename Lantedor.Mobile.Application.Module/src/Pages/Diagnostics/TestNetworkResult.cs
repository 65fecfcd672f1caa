/*
 * Holds a network test outcome: a directory, the time between tests and the test logs.
 */
using System.Collections.Generic;

namespace Lantedor.Mobile.Application.Pages.Diagnostics;

public sealed class TestNetworkResult
{
    public string Directory;
    public int TimeBetweenTests;
    public IEnumerable<string> NetworkTestLogs;
}
