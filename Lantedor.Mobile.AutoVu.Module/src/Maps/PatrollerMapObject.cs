/*
 * Adapts a patroller entity for placement on a map, holding its position, field-of-view and
 * display settings together with the patroller's entity id. The entity itself is loaded lazily:
 * PrefetchEntityAsync fetches it once through IMapService and raises Prefetched, while SetEntity
 * supplies it directly after checking its id. Invalidate raises Invalidated so that views such as
 * PatrollerMapObjectView can redraw. Type reports a fixed type identifier and Link mirrors
 * EntityId.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interface.Configuration;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.Windows.Controls.Services;
using Lantedor.Resources;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using static Lantedor.Sdk.Rest.Client.Client.Model.MapEntity;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.Workspace.Components.Maps;
using Newtonsoft.Json.Linq;

namespace Lantedor.Mobile.AutoVu.Maps
{
    /// <summary>
    /// Adapts a patroller entity to make it placeable on a map.
    /// </summary>
    public sealed class PatrollerMapObject : IEntityMapObject, ISourceMapObject, IProvidedMapObject, IClusterableMapObject
    {
        /// <summary>
        /// TypeIdentifier is parsed from this string once, when the type initializes, and every
        /// instance reports it as Type.
        /// </summary>
        public const string TypeString = "{741C22C8-3E1C-4E0C-932B-5610ABF0B96C}";
        public static readonly Guid TypeIdentifier = new Guid(TypeString);

        /// <summary>
        /// _isPrefetching blocks overlapping fetches while one is in flight; _isPrefetched makes a
        /// successful fetch final.
        /// </summary>
        private bool _isPrefetching;
        private bool _isPrefetched;

        public Guid GuidValue { get; set; }

        public string Data { get; set; }

        public Guid ProviderId { get; }

        /// <summary>
        /// Reads as EntityId, so the map link of a patroller always targets its own entity.
        /// </summary>
        public Guid? Link
        {
            get => EntityId;
            set => throw new NotImplementedException();
        }

        public double FovWidth { get; set; }

        public Guid Type
        {
            get => TypeIdentifier;
            set => throw new NotImplementedException();
        }

        public double Longitude { get; set; }

        public double RelativeHeight { get; set; }

        public double RelativeWidth { get; set; }

        public double Rotation { get; set; }

        public bool ShowFov { get; set; }

        public double FovDistance { get; set; }

        public double FovMaxDistance { get; set; }

        public double FovElevation { get; set; }

        public double FovOrientation { get; set; }

        public double Latitude { get; set; }

        /// <summary>
        /// Null until a prefetch succeeds or SetEntity is called.
        /// </summary>
        public IEntity Entity { get; private set; }

        public Guid EntityId { get; }

        public bool IsClusterable => true;

        public bool IsPrefetched => _isPrefetched;

        /// <summary>
        /// Holds EntityId boxed as an object.
        /// </summary>
        public object Source { get; }
        public string Name { get; }

        public IList<IStateColor> StateColors { get; set; }
        public Guid? File { get; set; }


        /// <summary>
        /// GuidValue and EntityId both take the source's GUID, so the map object and its entity
        /// share an id. The name is copied from the source.
        /// </summary>
        public PatrollerMapObject(Guid providerId, IMobileMapObject mo)
        {
            GuidValue = mo.GuidValue;
            ProviderId = providerId;
            EntityId = mo.GuidValue;
            Source = EntityId;
            Latitude = mo.Latitude;
            Longitude = mo.Longitude;
            Name = mo.Name;
        }

        /// <summary>
        /// GuidValue gets a new random GUID, distinct from EntityId. Name is not set and stays
        /// null.
        /// </summary>
        public PatrollerMapObject(Guid providerId, MapObject patroller)
        {
            GuidValue = Guid.NewGuid();
            ProviderId = providerId;
            EntityId = patroller.GuidValue;
            Source = EntityId;
            Latitude = patroller.Latitude;
            Longitude = patroller.Longitude;
        }

        public event EventHandler Invalidated;
        public event EventHandler Prefetched;

        public void Invalidate()
        {
            OnInvalidated();
        }

        public async Task PrefetchEntityAsync(IMapService mapService)
        {
            // A call made while another is in flight returns at once without waiting for it, so
            // Entity may still be null when that call completes.
            if (!_isPrefetching && !_isPrefetched)
            {
                try
                {
                    _isPrefetching = true;

                    // Only Name and Description are requested for the entity.
                    Entity = await mapService.PrefetchEntityAsync<IEntity>(EntityId, new string[] { "Name", "Description" });

                    OnPrefetched();
                }
                finally
                {
                    // The flag is cleared even when the fetch throws, and _isPrefetched is only
                    // set after success, so a failed prefetch can be retried.
                    _isPrefetching = false;
                }
            }
        }

        public void SetEntity(IEntity entity)
        {
            if (entity == null)
                throw new ArgumentNullException();

            // A mismatched id is rejected before assignment; for example, passing another
            // patroller's entity leaves Entity unchanged. SetEntity does not mark the object
            // prefetched, so a later PrefetchEntityAsync still fetches and replaces Entity.
            if (entity.Id != EntityId)
                throw new InvalidOperationException("The entity id doesn't match");

            Entity = entity;
        }

        /// <summary>
        /// The running state is ignored and the returned task is already complete.
        /// </summary>
        public Task SetRunningStateAsync(string runningState)
        {
            return Task.CompletedTask;
        }

        private void OnInvalidated()
        {
            Invalidated?.Invoke(this, EventArgs.Empty);
        }

        private void OnPrefetched()
        {
            // The guard raises Prefetched at most once per instance.
            if (_isPrefetched == false)
            {
                _isPrefetched = true;
                Prefetched?.Invoke(this, EventArgs.Empty);
            }
        }

        #region IFieldObject

        public IReadOnlyDictionary<string, FieldValue> Fields { get; }
        public bool IsDirty { get; set; }
        public void LoadFields(string config)
        {
            throw new NotImplementedException();
        }

        public void LoadFields(JObject config)
        {
            throw new NotImplementedException();
        }

        public void LoadFrom(IFieldObject source)
        {
            throw new NotImplementedException();
        }

        public JObject ToJson(bool camelCase = false)
        {
            throw new NotImplementedException();
        }

        public JObject ToJson(ICollection<string> filter)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Prefers the entity name, then the entity id (for example "PatrollerMapObject: " followed
        /// by the GUID), and gives only the type name when the id is empty.
        /// </summary>
        public override string ToString()
        {
            var type = GetType();

            if (Entity != null)
            {
                return type.Name + ": " + Entity.Name;
            }
            else if (EntityId != Guid.Empty)
            {
                return $"{type.Name}: {EntityId}";
            }

            return type.Name;
        }

        public bool HasField(string fieldName)
        {
            throw new NotImplementedException();
        }

        public string GetField(string fieldName)
        {
            throw new NotImplementedException();
        }

        public T GetField<T>(string fieldName)
        {
            throw new NotImplementedException();
        }

        public void InitializeAllFields()
        {
            throw new NotImplementedException();
        }

        public void SetField(string fieldId, JToken newValue)
        {
            throw new NotImplementedException();
        }

        public JObject GetUpdateBody()
        {
            throw new NotImplementedException();
        }

        public void SetFieldArray<T>(string fieldId, IList<T> newValue)
        {
            throw new NotImplementedException();
        }

        public void SetFieldValue(string fieldId, object newValue)
        {
            throw new NotImplementedException();
        }

        public void RaisePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            throw new NotImplementedException();
        }

        public JObject GetCreateBody()
        {
            throw new NotImplementedException();
        }

        public void ClearSerializedValues()
        {
            throw new NotImplementedException();
        }

        #endregion

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void Dispose()
        {
            throw new NotImplementedException();
        }
    }
}
