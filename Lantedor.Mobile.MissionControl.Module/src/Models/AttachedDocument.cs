/*
 * Immutable record describing one attached document: its id and revision, name and description,
 * storage location and URI, file type, size, status, last modification time, payload text, user id
 * and two flags. None of the properties has a setter, so Json.NET builds the object through the
 * marked constructor, passing each JSON property to the constructor parameter with the matching
 * name.
 */
using System;
using Newtonsoft.Json;

namespace Lantedor.Mobile.MissionControl.Models
{
    public class AttachedDocument
    {
        public Guid Id { get; }

        public int Revision { get; }

        public string Name { get; }

        public string Description { get; }

        public string Location { get; }

        public string FileType { get; }

        public long Size { get; }

        /// <summary>
        /// Status is kept as a raw int; nothing here maps it to named values.
        /// </summary>
        public int Status { get; }

        public DateTime LastTimeModified { get; }

        public string Uri { get; }

        public string Payload { get; }

        public Guid UserId { get; }

        public bool IsArchived { get; }

        public bool ReadOnly { get; }

        [JsonConstructor]
        public AttachedDocument(Guid id, int revision, string name, string description, string location, string fileType, long size, int status, DateTime lastTimeModified, string uri, string payload, Guid userId, bool isArchived, bool readOnly)
        {
            Id = id;
            Revision = revision;
            Name = name;
            Description = description;
            Location = location;
            FileType = fileType;
            Size = size;
            Status = status;
            LastTimeModified = lastTimeModified;
            Uri = uri;
            Payload = payload;
            UserId = userId;
            IsArchived = isArchived;
            ReadOnly = readOnly;
        }
    }
}
