/*
 * Obsolete enum of engine states, with explicit values 0 through 2.
 */
using System;

namespace Lantedor.Plugins.Correlation.Models
{
    [Obsolete]
    public enum BackendEngineState
    {
        WaitingForDatabaseSettings = 0,
        LoadingDatasourceInformation = 1,
        Up = 2
    }
}
