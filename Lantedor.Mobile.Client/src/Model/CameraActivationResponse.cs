/*
 * Holds the outcome of a camera activation: success with the activated unit's Guid, or failure
 * with an error message. Instances are built only through the two factory methods or FromJSon.
 * ToJson and FromJSon use the same keys (Success, UnitId and Error), so a value written by one can
 * be read back by the other.
 */
using System;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.Client.Model
{
    public class CameraActivationResponse
    {
        public bool Success { get; }

        public Guid UnitId { get; }

        public string Error { get; }

        private CameraActivationResponse(bool success, Guid unit, string error)
        {
            this.Success = success;
            this.UnitId = unit;
            this.Error = error;
        }

        public static CameraActivationResponse FromSuccess(Guid unitId)
        {
            // On success the Error is an empty string rather than null.
            return new CameraActivationResponse(true, unitId, string.Empty);
        }

        public static CameraActivationResponse FromError(string error)
        {
            // On failure the UnitId is Guid.Empty, so callers should test Success instead of the
            // Guid.
            return new CameraActivationResponse(false, Guid.Empty, error);
        }

        public JObject ToJson()
        {
            return new JObject()
            {
                { "Success", Success },
                { "UnitId", UnitId },
                { "Error", Error }
            };
        }

        public static CameraActivationResponse FromJSon(JObject jObject)
        {
            bool success = jObject.SelectBoolToken("Success").Value;
            Guid unitId = jObject.SelectGuidToken("UnitId").Value;
            string error = jObject.SelectStringToken("Error");

            return new CameraActivationResponse(success, unitId, error);
        }
    }
}
