/*
 * Holds a fixed number of string values addressed by position, read from and written to JSON
 * objects whose keys run from "0" to Max-1.
 */
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Role.CodeGeneration
{
    public class RestOrderedFieldParam : RestParameter
    {
        public int Max { get; private set; }
        public string[] Values { get; private set; }

        public RestOrderedFieldParam() : this(0)
        {
        }

        public RestOrderedFieldParam(int max)
        {
            Max = max;
            // The array length is fixed here; with the default Max of 0, every method works on an
            // empty object.
            Values = new string[Max];
        }

        public override void BuildParam(JToken data)
        {
            for (var i = 0; i < Max; i++)
            {
                var v = data.SelectStringToken($"{i}");
                Values[i] = v;
            }
        }

        public override JObject ToJson()
        {
            var jObj = new JObject();
            for (var i = 0; i < Max; i++)
            {
                jObj.Add($"{i}", Values[i]);
            }
            return jObj;
        }

        public override JObject GetJObjectSampleBody()
        {
            var jObj = new JObject();
            for (var i = 0; i < Max; i++)
            {
                // For a Max of 2, the sample is {"0":"value0","1":"value1"}.
                jObj.Add($"{i}", $"value{i}");
            }
            return jObj;
        }
    }
}
