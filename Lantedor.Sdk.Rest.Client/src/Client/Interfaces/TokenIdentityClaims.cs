using System;
using System.Collections.Generic;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Interfaces
{
    /// <summary>
    /// What the directory says about the current token ("v2/Tokens/describewebtoken"): whose it
    /// is, until when it is valid and which privileges it grants.
    /// </summary>
    public class TokenIdentityClaims
    {
        public Guid? UserId { get; }

        public string UserName { get; }

        public DateTime? Expiration { get; }

        /// <summary>
        /// Privileges granted to the token; empty when the answer lists none.
        /// </summary>
        public IReadOnlyCollection<Guid> GrantedPrivileges { get; }

        public TokenIdentityClaims(IRestResponse response)
        {
            JObject claims = response.Get();
            UserId = claims.SelectGuidToken(nameof(UserId));
            UserName = claims.SelectStringToken(nameof(UserName));
            Expiration = claims.SelectDateTimeToken(nameof(Expiration));

            var privileges = new HashSet<Guid>();
            var array = claims.SelectJArrayToken(nameof(GrantedPrivileges));
            if (array != null)
            {
                foreach (var item in array)
                {
                    if (Guid.TryParse(item.Type == JTokenType.Object ? item.SelectStringToken("Id") : item.ToString(), out Guid privilege))
                    {
                        privileges.Add(privilege);
                    }
                }
            }

            GrantedPrivileges = privileges;
        }
    }
}
