using System;
using System.Collections.Generic;
using System.Net.Http;
using Lantedor.Mobile.Core.Enums;

namespace Lantedor.Mobile.MissionControl.Models
{
    /// <summary>
    /// Mutable upload request; the constructor defaults keep Name, Description and Uri non-null so
    /// the form always carries them.
    /// </summary>
    public class DocumentUpload
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public byte[] File { get; set; }

        public string Uri { get; set; }

        public bool IsArchived { get; set; }

        public string Extension { get; set; }

        public MediaType DocumentType { get; set; }

        public DocumentUpload()
        {
            Name = string.Empty;
            Description = string.Empty;
            Uri = string.Empty;
            // Extension is appended to Name on upload, so a document named "scan" is sent as
            // "scan.jpg" unless this is changed.
            Extension = ".jpg";
            DocumentType = MediaType.None;
        }

        /// <summary>
        /// Returns the Payload, as multipart form data. MultipartformDataContent.
        /// </summary>
        /// <returns>Return the Payload converted as a MultipartFormDataContent. This is usefull to
        /// send the information to the server in a POST with the right payload structure. </returns>
        public MultipartFormDataContent GetContentAsMultipartFormData(string uploadBoundary)
        {
            // The caller supplies the boundary so it can match the one declared in the request
            // headers.
            var formData = new MultipartFormDataContent(uploadBoundary);

            // File bytes and DocumentType are not part of this form; only these text fields are
            // sent.
            var properties = new[]
            {
                new KeyValuePair<string, string>("Name", Name + Extension),
                new KeyValuePair<string, string>("Description", Description),
                new KeyValuePair<string, string>("Uri", Uri),
                new KeyValuePair<string, string>("IsArchived", IsArchived.ToString()),
                new KeyValuePair<string, string>("Type", "AddDocument")
            };

            foreach (var property in properties)
            {
                // Null values are dropped instead of sent as empty fields; Name always has a value
                // because the extension is concatenated.
                if (property.Value != null)
                {
                    formData.Add(new StringContent(property.Value), property.Key);
                }
            }

            return formData;
        }
    }
}
