/*
 * Asynchronously narrows a list of map objects down to intercom map objects.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Sipelia.Maps
{
    public interface IIntercomMapObjectProvider
    {
        Task<IList<IntercomMapObject>> FilterIntercomMapObject(IList<IMapObject> mapObjects);
    }
}
