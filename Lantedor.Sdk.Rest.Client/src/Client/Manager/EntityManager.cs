/*
 * Abstract base for entity managers; it passes the resource path to RestObject and reports CanGet
 * as false.
 */
using Lantedor.Sdk.Rest.Client.Client.Model;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    public abstract class EntityManager : RestObject
    {
        public EntityManager(string uri) : base(uri)
        {

        }

        public override bool CanGet => false;
    }
}
