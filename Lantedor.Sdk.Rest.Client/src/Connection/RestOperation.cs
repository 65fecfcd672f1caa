/*
 * Holds one REST request as a verb, a URI and an optional JSON body; the relation variant builds
 * its URI under an owning object.
 */
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Connection
{
    public class RestOperation
    {
        public string Verb { get; set; }
        public virtual string Uri { get; set; }
        public JObject Body { get; set; }
    }

    public class RestRelationOperation : RestOperation
    {
        public IRestObject RestObject { get; set; }
        /// <summary>
        /// Reads as the owner's BaseUri, a slash, then the stored path, so "Members" under BaseUri
        /// "v2/Entities/5" gives "v2/Entities/5/Members".
        /// </summary>
        public override string Uri { get => RestObject.BaseUri + "/" + base.Uri; set => base.Uri = value; }
    }
}
