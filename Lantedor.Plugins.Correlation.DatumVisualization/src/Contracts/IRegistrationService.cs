/*
 * Lists datasource registrations and raises an event whenever that list changes, so callers know
 * when to list it again.
 */
using System;
using System.Collections.Generic;
using Lantedor.Plugins.Correlation.Models;

namespace Lantedor.Plugins.Correlation.DatumVisualization.Contracts
{
    public interface IRegistrationService
    {
        event EventHandler RegistrationsChanged;
        List<DatasourceRegistration> ListRegistrations();
    }
}
