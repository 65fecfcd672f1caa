/*
 * Maps a sequence of ApiDevice records from the API to domain Device objects.
 */
using Lantedor.Mobile.Sipelia.Data.API;
using Lantedor.Mobile.Sipelia.Data.Domain;

using System.Collections.Generic;

namespace Lantedor.Mobile.Sipelia.Services.API.Interfaces;

public interface IDeviceSanitizer
{
    IEnumerable<Device> Sanitize(IEnumerable<ApiDevice> apiDevices);
}
