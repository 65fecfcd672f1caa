using System.ComponentModel;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.MissionControl.Models;

namespace Lantedor.Mobile.MissionControl.Data;

/// <summary>
/// The Incident Filter Data class.
/// </summary>
public class IncidentFilterData : Bindable, IEquatable<IncidentFilterData>
{
    #region Private Members

    private ISet<IncidentType> _types = new HashSet<IncidentType>();
    private ISet<Guid> _locationIds = new HashSet<Guid>();
    private ISet<Guid> _ownerIds = new HashSet<Guid>();
    private ISet<Priority> _priorities = new HashSet<Priority>();
    private ISet<State> _states = new HashSet<State>();

    #endregion Private Members

    #region Public Properties

    /// <summary>
    /// Gets or sets the type of the incidents in the incident filter.
    /// </summary>
    public ISet<IncidentType> Types
    {
        get => _types;
        set
        {
            // SetProperty replaces the set reference; a change made inside the existing set raises
            // no property change.
            SetProperty(ref _types, value);
        }
    }

    /// <summary>
    /// Gets or sets the collection of incident location ids.
    /// </summary>
    public ISet<Guid> LocationIds
    {
        get => _locationIds;
        set
        {
            SetProperty(ref _locationIds, value);
        }
    }

    /// <summary>
    /// Gets or sets the collection of incident owner ids.
    /// </summary>
    public ISet<Guid>? OwnerIds
    {
        get => _ownerIds;
        set
        {
            SetProperty(ref _ownerIds, value);
        }
    }

    /// <summary>
    /// Gets or sets the collection of incident priorities.
    /// </summary>
    public ISet<Priority> Priorities
    {
        get => _priorities;
        set
        {
            SetProperty(ref _priorities, value);
        }
    }

    /// <summary>
    /// Gets or sets the collection of incident states.
    /// </summary>
    public ISet<State> States
    {
        get => _states;
        set
        {
            SetProperty(ref _states, value);
        }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Defines the copy of one instance of IncidentFilterData to another.
    /// </summary>
    /// <param name="incidentFilterData">The incident filter data instance to be copied</param>  
    public void Copy(IncidentFilterData incidentFilterData)
    {
        // The sets are shared by reference, not duplicated, so later edits to either filter's sets
        // show up in both.
        Types = incidentFilterData.Types;
        LocationIds = incidentFilterData.LocationIds;
        OwnerIds = incidentFilterData.OwnerIds;
        States = incidentFilterData.States;
        Priorities = incidentFilterData.Priorities;
    }

    /// <summary>
    /// Determines whether the current instance and the specified IncidentFilterData instance are equal.
    /// </summary>
    /// <param name="otherFilter">The IncidentFilterData instance to check against.</param>
    /// <returns>True if the IncidentFilterData instances are equal; otherwise, false.</returns>
    public bool Equals(IncidentFilterData? otherFilter)
    {
        if (otherFilter == null)
            return false;

        var otherTypes = otherFilter.Types;
        // A null set only equals a null set; otherwise the sets must hold the same items.
        if (Types == null && otherTypes != null || Types != null && otherTypes == null)
            return false;
        else if (Types != null && !Types.SetEquals(otherTypes))
            return false;

        var otherLocationIds = otherFilter.LocationIds;
        if (LocationIds == null && otherLocationIds != null || LocationIds != null && otherLocationIds == null)
            return false;
        else if (LocationIds != null && !LocationIds.SetEquals(otherLocationIds))
            return false;

        var otherOwnerIds = otherFilter.OwnerIds;
        if (OwnerIds == null && otherOwnerIds != null || OwnerIds != null && otherOwnerIds == null)
            return false;
        else if (OwnerIds != null && !OwnerIds.SetEquals(otherOwnerIds))
            return false;

        var otherStates = otherFilter.States;
        // This block tests Types rather than States, so when Types is not null a null States set
        // on either side makes the filters unequal even if both are null.
        if (Types != null || otherStates != null)
        {
            if (States == null || otherStates == null)
                return false;
            else if (!States.SetEquals(otherStates))
                return false;
        }

        var otherPriorities = otherFilter.Priorities;
        // As with States, the guard tests Types, so a non-null Types makes two null Priorities
        // sets compare as unequal.
        if (Types != null || otherPriorities != null)
        {
            if (Priorities == null || otherPriorities == null)
                return false;
            else if (!Priorities.SetEquals(otherPriorities))
                return false;
        }


        return true;
    }

    /// <summary>
    /// Checks if the incident is filtered out using the current filter settings.
    /// </summary>
    /// <param name="incident">The incident instance to be verified against the filter settings.</param>
    /// <returns>A boolean defining whether the incident is filtered out.</returns>

    public bool IsIncidentFilteredOut(Incident incident)
    {
        // An empty set means no restriction on that field; a non-empty set keeps only incidents
        // whose value is in it, and every check must pass for the incident to be kept.
        if (Types.Any() && !Types.Any(type => type.Id == incident.TypeId))
            return true;
        if (LocationIds.Any())
        {
            // With a location filter active, incidents that have no location are always filtered
            // out.
            if (incident.Location == null)
                return true;
            if (!LocationIds.Any(locationId => locationId == incident.Location.EntityId))
                return true;
        }
        if (States.Any() && !States.Any(state => state.Id == incident.StateId))
            return true;
        if (Priorities.Any() && !Priorities.Any(priority => priority.Id == incident.PriorityId))
            return true;
        if (OwnerIds.Any() && !OwnerIds.Any(ownerId => ownerId == incident.OwnerId))
            return true;


        return false;
    }
    #endregion Public Methods
}
