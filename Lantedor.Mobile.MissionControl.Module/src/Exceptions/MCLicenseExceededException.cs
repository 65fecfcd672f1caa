/*
 * Plain exception carrying an optional message, adding nothing beyond the base Exception.
 */
using System;

namespace Lantedor.Mobile.MissionControl.Exceptions;

public class MCLicenseExceededException : Exception
{
    public MCLicenseExceededException() : base()
    {
    }

    public MCLicenseExceededException(string msg) : base(msg)
    {
    }
}
