/*
 * Issues camera commands through EntityManager's transaction call: deleting a camera, with or
 * without its video archives, and generating thumbnails for a batch of requests. JSONHelper
 * serializes the list of GenerateThumbnail field objects as one request body. Each element of the
 * returned JSON array is loaded into a ThumbnailResult by LoadFields. Both nested classes keep
 * their values in the FieldObject field store under the names given in their Field attributes, and
 * their InitializeAllFields seeds each of those fields. The thumbnail image is carried as a base64
 * string, and the property accessors convert it to and from bytes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Lantedor.Sdk.Rest.Client.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Connection;
using Lantedor.Sdk.Rest.Client.Helpers;
using Newtonsoft.Json.Linq;

namespace Lantedor.Sdk.Rest.Client.Client.Manager
{
    public class CameraManager : EntityManager, ICameraManager
    {
        public CameraManager() : base("v2/entities/Cameras") { }

        /// <summary>
        /// DeleteVideoArchives is sent as given, and the response comes back unchanged with no
        /// status check.
        /// </summary>
        public Task<IRestResponse> DeleteCameraAsync(Guid cameraId, bool deleteVideoArchives, CancellationToken? token = null)
        {
            Func<IRestResponse, Task<IRestResponse>> responseFunc = response =>
            {
                return Task.FromResult(response);
            };

            FieldObject body = new FieldObject();

            body.SetField("CameraId", cameraId);
            body.SetField("DeleteVideoArchives", deleteVideoArchives);

            return ExecuteRequestTransactionAsync(
                "deletecamera",
                "POST",
                body.ToJson(),
                responseFunc,
                token);
        }

        public Task<List<IThumbnailResult>> GenerateThumbnailsAsync(List<IGenerateThumbnail> value, CancellationToken? token = null)
        {
            Func<IRestResponse, Task<List<IThumbnailResult>>> responseFunc = response =>
            {
                // Only 201 and 200 count as success. Any other status, including 204 No Content,
                // ends in RestResponseException rather than an empty list.
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.OK)
                {
                    List<IThumbnailResult> list = new List<IThumbnailResult>();
                    // When the array is empty the loop is skipped and an empty list is returned.
                    JArray jsonList = response.GetArray();

                    foreach (JToken resultJson in jsonList)
                    {
                        ThumbnailResult resultClass = new ThumbnailResult();
                        // The cast needs every element to be a JSON object. A null or primitive
                        // element throws InvalidCastException, and the whole batch is lost.
                        resultClass.LoadFields((JObject)resultJson);
                        list.Add(resultClass);
                    }
                    return Task.FromResult(list);
                }
                throw new RestResponseException(new RestResponse(response.StatusCode, false));
            };

            // The whole list is one body, so all thumbnails are requested in a single transaction
            // and come back in one array.
            var body = JSONHelper.ToJson(value);
            return ExecuteRequestTransactionAsync(
                "generatethumbnails",
                "POST",
                body,
                responseFunc,
                token);
        }

        /// <summary>
        /// One thumbnail returned by the server, filled from a single JSON object of the response
        /// array through LoadFields.
        /// </summary>
        public class ThumbnailResult : FieldObject, IThumbnailResult, IFieldObject
        {

            /// <summary>
            /// Gets or sets ID of camera the thumbnail is from.
            /// </summary>
            [Field("Camera")]
            public Guid Camera
            {

                get
                {
                    return GetField<Guid>("Camera");
                }

                set
                {
                    SetField(value, "Camera");
                }
            }

            /// <summary>
            /// Gets or sets time of the frame the thumbnail is from.
            /// </summary>
            [Field("Timestamp")]
            public DateTime Timestamp
            {

                get
                {
                    return GetField<DateTime>("Timestamp");
                }

                set
                {
                    SetField(value, "Timestamp");
                }
            }

            /// <summary>
            /// Gets or sets binary thumbnail image.
            /// </summary>
            [Field("Thumbnail")]
            public Byte[] Thumbnail
            {

                get
                {
                    // The getter decodes on every read, so each call allocates a new array. A null
                    // field throws ArgumentNullException, and malformed text throws
                    // FormatException.
                    string rawThumbnail = GetField("Thumbnail");
                    return Convert.FromBase64String(rawThumbnail);
                }

                set
                {
                    // Encoding grows the data by about a third: 3 bytes become 4 characters, and 4
                    // bytes become 8 characters with padding. A null array throws
                    // ArgumentNullException.
                    string convertedBinaryData = Convert.ToBase64String(value);
                    SetField(convertedBinaryData, "Thumbnail");
                }
            }

            /// <summary>
            /// Gets or sets context the thumbnail was generated on.
            /// </summary>
            [Field("Context")]
            public Guid Context
            {

                get
                {
                    return GetField<Guid>("Context");
                }

                set
                {
                    SetField(value, "Context");
                }
            }

            /// <summary>
            /// Gets or sets timestamp of the latest frame received by the camera at the moment the thumbnail was generated.
            /// </summary>
            [Field("LatestFrame")]
            public DateTime LatestFrame
            {

                get
                {
                    return GetField<DateTime>("LatestFrame");
                }

                set
                {
                    SetField(value, "LatestFrame");
                }
            }

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                // Seeds all five fields the class exposes. Thumbnail starts as a string rather
                // than null, so the getter does not receive a null argument.
                SetField("Camera", Guid.Empty);
                SetField("Timestamp", DateTime.MinValue);
                SetField("Thumbnail", string.Empty);
                SetField("Context", Guid.Empty);
                SetField("LatestFrame", DateTime.MinValue);
            }
        }

        /// <summary>
        /// One thumbnail request; GenerateThumbnailsAsync serializes a list of these as its request
        /// body.
        /// </summary>
        public class GenerateThumbnail : FieldObject, IGenerateThumbnail, IFieldObject
        {
            /// <summary>
            /// Gets or sets ID of camera that will generate the thumbnail.
            /// </summary>
            [Field("Camera")]
            public Guid Camera
            {

                get
                {
                    return GetField<Guid>("Camera");
                }

                set
                {
                    SetField(value, "Camera");
                }
            }

            /// <summary>
            /// Gets or sets timestamp of the frame the thumbnail will be generated from.
            /// </summary>
            [Field("Timestamp")]
            public DateTime Timestamp
            {

                get
                {
                    return GetField<DateTime>("Timestamp");
                }

                set
                {
                    SetField(value, "Timestamp");
                }
            }

            /// <summary>
            /// Gets or sets width of the thumbnail returned.
            /// </summary>
            [Field("Width")]
            public int Width
            {

                get
                {
                    return GetField<int>("Width");
                }

                set
                {
                    SetField(value, "Width");
                }
            }

            /// <summary>
            /// Gets or sets time (in milliseconds) before the command times out.
            /// </summary>
            [Field("Timeout")]
            public int Timeout
            {

                get
                {
                    // The value is in milliseconds, so 5000 allows five seconds before the command
                    // times out.
                    return GetField<int>("Timeout");
                }

                set
                {
                    SetField(value, "Timeout");
                }
            }

            /// <summary>
            /// Gets or sets context to use while generating the thumbnail.
            /// </summary>
            [Field("Context")]
            public Guid Context
            {

                get
                {
                    return GetField<Guid>("Context");
                }

                set
                {
                    SetField(value, "Context");
                }
            }

            /// <summary>
            /// Gets or sets flag to bypass the latest frame cache and wait for the actual timestamp requested.
            /// </summary>
            [Field("IsHighPrecision")]
            public Boolean IsHighPrecision
            {

                get
                {
                    return GetField<Boolean>("IsHighPrecision");
                }

                set
                {
                    SetField(value, "IsHighPrecision");
                }
            }

            /// <inheritdoc/>
            public override void InitializeAllFields()
            {
                // Covers each of the six fields the class exposes, so each holds a value of its
                // declared type once this runs.
                SetField("Camera", Guid.Empty);
                SetField("Timestamp", DateTime.MinValue);
                SetField("Width", 0);
                SetField("Timeout", 0);
                SetField("Context", Guid.Empty);
                SetField("IsHighPrecision", false);
            }
        }
    }
}
