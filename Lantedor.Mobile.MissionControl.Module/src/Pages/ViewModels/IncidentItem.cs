/*
 * Wraps one Incident model as a bindable list item. The constructor copies the incident's
 * identity, timing, colour, coordinates, procedure, parent and recipient data into properties.
 * Most of these properties go through SetProperty, so bound views can follow changes. Owner name,
 * state, priority, icon and location entity are left at their defaults by the constructor and can
 * only arrive through their public setters. Procedure changes come in through
 * UpdateProcedureOnTypeChanged, and document attach and detach requests are passed on only as
 * events, so subscribers, not the item, act on them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Lantedor.Client;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.Windows.Controls.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.Pages.ViewModels
{
    public class IncidentItem : Bindable, IIncidentItem
    {
        private Guid _id;
        private string _name;
        private string _displayId;
        private DateTime _triggerTime;
        private string _color;
        private ImageSource _incidentTypeIconSource;
        private string _ownerName;
        private string _stateName;
        private string _priorityName;
        private IEntity _locationEntity;
        private IEntityItem _locationEntityItem;
        private bool _isSelected;
        private GeoCoordinate _geoCoordinate;
        private Guid? _currentStepId;
        private Guid? _ownerId;
        private Guid _stateId;

        public Guid Id
        {
            get => _id;
            // Private setter: the id is taken from the incident once in the constructor, and no
            // public path changes it afterwards.
            private set => SetProperty(ref _id, value, () => Id);
        }

        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value, () => Name);
        }

        public string DisplayId
        {
            get => _displayId;
            private set => SetProperty(ref _displayId, value, () => DisplayId);
        }

        public DateTime TriggerTime
        {
            get => _triggerTime;
            private set => SetProperty(ref _triggerTime, value, () => TriggerTime);
        }

        public string Color
        {
            get => _color;
            set => SetProperty(ref _color, value, () => Color);
        }

        public Guid? OwnerId
        {
            get => _ownerId;
            set => SetProperty(ref _ownerId, value, () => OwnerId);
        }

        public Guid StateId
        {
            get => _stateId;
            set => SetProperty(ref _stateId, value, () => StateId);
        }

        /// <summary>
        /// Plain auto-property, so unlike the SetProperty-backed properties above, assigning it
        /// does not go through SetProperty.
        /// </summary>
        public RecipientsMode RecipientMode
        {
            get;
            set;
        }

        [SuppressMessage("Usage", "PC001:API not supported on all platforms", Justification = "Code is only ran on android and ios.")]
        public ImageSource IncidentTypeIconSource
        {
            get => _incidentTypeIconSource;
            set => SetProperty(ref _incidentTypeIconSource, value, () => IncidentTypeIconSource);
        }

        public string OwnerName
        {
            get => _ownerName;
            set => SetProperty(ref _ownerName, value, () => OwnerName);
        }

        public string StateName
        {
            get => _stateName;
            set => SetProperty(ref _stateName, value, () => StateName);
        }

        public string PriorityName
        {
            get => _priorityName;
            set => SetProperty(ref _priorityName, value, () => PriorityName);
        }

        public IEntity LocationEntity
        {
            get => _locationEntity;
            // OnLocationPropertyChanged is passed as the SetProperty callback so that
            // LocationEntityItem follows this value: a non-null entity gets a new EntityItem
            // wrapper, and null clears the wrapper.
            set => SetProperty(ref _locationEntity, value, () => LocationEntity, OnLocationPropertyChanged);
        }

        public IEntityItem LocationEntityItem
        {
            get => _locationEntityItem;
            set => SetProperty(ref _locationEntityItem, value, () => LocationEntityItem);
        }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetProperty(ref _isSelected, value, () => IsSelected);
        }

        public GeoCoordinate GeoCoordinate
        {
            get => _geoCoordinate;
            set => SetProperty(ref _geoCoordinate, value, () => GeoCoordinate);
        }

        public Guid? CurrentStepId
        {
            get => _currentStepId;
            set => SetProperty(ref _currentStepId, value, () => CurrentStepId);
        }

        /// <summary>
        /// ProcedureId, ProcedureRevision and ParentId are plain auto-properties.
        /// UpdateProcedureOnTypeChanged rewrites the first two and signals the change through
        /// ProcedureTypeChanged instead.
        /// </summary>
        public Guid? ProcedureId { get; set; }

        public int? ProcedureRevision { get; set; }

        public event EventHandler ProcedureTypeChanged;

        public Guid? ParentId { get; set; }

        /// <summary>
        /// Get-only, but the set itself stays mutable: it is created once in the constructor, and
        /// callers can still add or remove ids.
        /// </summary>
        public HashSet<Guid> RecipientIds { get; }

        public event EventHandler<Guid> DocumentAttached;

        public event EventHandler<Guid> DocumentDetached;

        public IncidentItem(Incident incident)
        {
            Id = incident.Id;
            Name = incident.Name;
            DisplayId = incident.DisplayId;
            Color = incident.ArgbColor;
            TriggerTime = incident.TriggerTimeUtc;
            // A coordinate is built only when Location is present and both Latitude and Longitude
            // have values. A null Location, or a latitude without a longitude, gives a null
            // GeoCoordinate.
            GeoCoordinate = incident.Location is { Latitude: not null, Longitude: not null }
                ? new GeoCoordinate(incident.Location.Latitude.Value, incident.Location.Longitude.Value)
                : null;
            RecipientMode = incident.RecipientsMode;
            CurrentStepId = incident.CurrentStepId;
            ProcedureId = incident.ProcedureId;
            ProcedureRevision = incident.ProcedureRevision;
            ParentId = incident.ParentId;
            // A null recipient list becomes an empty set, so RecipientIds is never null. Otherwise
            // the ids are copied into a new set, which drops duplicates and does not share the
            // incident's collection.
            RecipientIds = incident.RecipientIds == null
                ? new HashSet<Guid>()
                : new HashSet<Guid>(incident.RecipientIds);
            OwnerId = incident.OwnerId;
        }

        public void UpdateProcedureOnTypeChanged(Incident incident)
        {
            // The field is written directly, so this change skips SetProperty. All values are
            // assigned before the event is raised, so ProcedureTypeChanged handlers read the new
            // step, procedure and revision.
            _currentStepId = incident.CurrentStepId;
            ProcedureId = incident.ProcedureId;
            ProcedureRevision = incident.ProcedureRevision;
            ProcedureTypeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnLocationPropertyChanged()
        {
            LocationEntityItem = LocationEntity != null ? new EntityItem(LocationEntity) : null;
        }

        /// <summary>
        /// Only raises DocumentAttached with the id. The item keeps no list of documents, and
        /// DetachDocument works the same way with DocumentDetached.
        /// </summary>
        public void AttachDocument(Guid documentId)
        {
            DocumentAttached?.Invoke(this, documentId);
        }

        public void DetachDocument(Guid documentId)
        {
            DocumentDetached?.Invoke(this, documentId);
        }
    }
}
