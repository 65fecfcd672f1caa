/*
 * Holds bindable filter state for entity lists: a set of selected entity type names and two
 * offline-user flags, each assigned through the base class's SetProperty. Equals gives value
 * equality so two filters can be compared, and CopyFrom moves another filter's state into this
 * instance one property at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.Interfaces.Data;

public class EntityFilterData : Bindable, IFilterData<EntityFilterData>, IEquatable<EntityFilterData>
{
    private ISet<string> _selectedEntityTypes;
    private bool _showOfflineUsers;
    private bool _canShowOfflineUsers;

    public ISet<string> SelectedEntityTypes
    {
        get => _selectedEntityTypes;
        set => SetProperty(ref _selectedEntityTypes, value);
    }

    public bool ShowOfflineUsers
    {
        get => _showOfflineUsers;
        set => SetProperty(ref _showOfflineUsers, value);
    }

    public bool CanShowOfflineUsers
    {
        get => _canShowOfflineUsers;
        set => SetProperty(ref _canShowOfflineUsers, value);
    }

    /// <summary>
    /// Compares the two flags first, then the type sets without regard to order, so {"A","B"}
    /// equals {"B","A"}.
    /// </summary>
    public bool Equals(EntityFilterData other)
    {
        if (other is null)
        {
            return false;
        }

        if (ShowOfflineUsers != other.ShowOfflineUsers)
        {
            return false;
        }

        if (CanShowOfflineUsers != other.CanShowOfflineUsers)
        {
            return false;
        }

        var otherSelectedEntities = other.SelectedEntityTypes;

        // Two null sets count as equal, while exactly one null set makes the filters differ.
        if (SelectedEntityTypes is not null || otherSelectedEntities is not null)
        {
            if (SelectedEntityTypes is null || otherSelectedEntities is null)
            {
                return false;
            }

            // SetEquals ignores enumeration order, so sets with the same items compare equal.
            if (!SelectedEntityTypes.SetEquals(otherSelectedEntities))
            {
                return false;
            }
        }

        return true;
    }

    public void CopyFrom(EntityFilterData filterData)
    {
        // Assigns the other filter's set object itself rather than a copy, so later edits to that
        // set show up in both filters.
        SelectedEntityTypes  = filterData.SelectedEntityTypes;
        ShowOfflineUsers     = filterData.ShowOfflineUsers;
        CanShowOfflineUsers  = filterData.CanShowOfflineUsers;
    }
}
