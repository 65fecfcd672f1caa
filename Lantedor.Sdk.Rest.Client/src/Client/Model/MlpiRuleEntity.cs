using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Lantedor.Sdk.Rest.Client.Client.Model
{
    /// <summary>
    /// The predefined entity used to access MLPI rules.
    /// </summary>
    [EntityType("MlpiRules", typeof(IMlpiRuleEntity), typeof(MlpiRuleEntity))]
    public class MlpiRuleEntity : Entity, IMlpiRuleEntity
    {
        #region Properties
        /// <summary>
        /// The GUID of the LPR manager associated with the rule.
        /// Access restriction: None authenticated
        /// </summary>
        [Field("LprManager")]
        public Guid LprManager
        {
            // The key passed to GetField must match the name in the Field attribute; renaming one
            // without the other splits reads and writes across two keys.
            get { return GetField<Guid>("LprManager"); }
            set { SetField(value, "LprManager"); }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="MlpiRuleEntity"/> class.
        /// </summary>
        public MlpiRuleEntity() : base("MlpiRules") { }

        /// <summary>
        /// Creates a new instance of the <see cref="MlpiRuleEntity"/> class.
        /// Source entity will be copied.
        /// </summary>
        public MlpiRuleEntity(IEntity source) : base(source) { }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the collection of locations for the MLPI rule.
        /// </summary>
        /// <returns>A task containing a collection of <see cref="IFieldObject"/>, one for each location returned by the server.</returns>
        public Task<List<IFieldObject>> GetMlpiLocationsAsync()
        {
            // Only a 200 OK yields a list; any other status code, including other success codes,
            // ends in a RestResponseException carrying just that status code.
            return ExecuteRequestTransactionAsync("Locations", "GET", null,
                response =>
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        var json = response.GetList();
                        var result = new List<IFieldObject>();
                        // Each element becomes its own FieldObject in server order, so an empty
                        // array gives an empty list, not null.
                        json.ForEach(x =>
                        {
                            var fieldObject = new FieldObject();
                            fieldObject.LoadFields(x);
                            result.Add(fieldObject);
                        });
                        return Task.FromResult(result);
                    }
                    throw new RestResponseException(new RestResponse(response.StatusCode));
                }
            );
        }
        #endregion
    }
}
