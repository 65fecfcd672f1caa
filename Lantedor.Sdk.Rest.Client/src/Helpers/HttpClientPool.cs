/*
 * Hands out HttpClient instances from the pool or, in singleton mode, one shared client: the first
 * GetObject takes a client from the base pool and keeps it, and PutObject ignores returns so that
 * client never goes back.
 */
using System;
using System.Net.Http;

namespace Lantedor.Sdk.Rest.Client.Helpers
{
    public class HttpClientPool : ObjectPool<HttpClient>
    {
        private HttpClient _httpClientSingleton = null;
        private bool _singleton = false;

        public HttpClientPool(bool singleton, Func<HttpClient> objectGenerator)
            : base(objectGenerator)
        {
            _singleton = singleton;
        }

        public override HttpClient GetObject()
        {
            if (_singleton)
            {
                if (_httpClientSingleton == null)
                {
                    _httpClientSingleton = base.GetObject();
                }
                return _httpClientSingleton;
            }
            else
                return base.GetObject();
        }

        public override void PutObject(HttpClient item)
        {
            if (!_singleton)
            {
                base.PutObject(item);
            }
        }
    }

}
