/*
 * Named, observable group of parking permits, plus a factory that sorts API permit data into such
 * groups for each permit type. FromParkingPermitsData gives every ParkingPermitType value a
 * dictionary entry. It then adds up to two groups for that type, current permits first and other
 * permits second, each titled from a localized resource string.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Resources;

namespace Lantedor.Mobile.AlprImageManager.Data.Models;

public sealed class ParkingPermitsGroupModel : ObservableCollection<ParkingPermitModel>
{
    public ParkingPermitsGroupModel(string name, IEnumerable<ParkingPermitModel> items)
        : base(items)
    {
        Name = name;
    }

    public string Name { get; }

    public static IDictionary<ParkingPermitType, ObservableCollection<ParkingPermitsGroupModel>>
        FromParkingPermitsData(ParkingPermits parkingPermits, Action<ParkingPermitModel> onSelected)
    {
        Dictionary<ParkingPermitType, ObservableCollection<ParkingPermitsGroupModel>> parkingPermitsGroups = new();

        foreach (ParkingPermitType type in Enum.GetValues(typeof(ParkingPermitType)))
        {
            // Every enum value gets an entry even when it has no permits, so a lookup by type
            // finds an empty collection rather than a missing key.
            parkingPermitsGroups.TryAdd(type, new ObservableCollection<ParkingPermitsGroupModel>());
            var currentPermits = parkingPermits.Current
                                               .Where(permits => permits.Type == type)
                                               .Select(data => ParkingPermitModel.FromData(data, onSelected)).ToList();
            var otherPermits = parkingPermits.Others
                                             .Where(permits => permits.Type == type)
                                             .Select(data => ParkingPermitModel.FromData(data, onSelected))
                                             .ToList();

            // Empty groups are skipped. For example, a type with two current permits and no other
            // permits ends up with one group.
            if (currentPermits.Any())
            {
                parkingPermitsGroups[type].Add(new ParkingPermitsGroupModel(ResourcesProvider.GetString("STE_LABEL_CURRENT"), currentPermits));
            }
            if (otherPermits.Any())
            {
                parkingPermitsGroups[type].Add(new ParkingPermitsGroupModel(ResourcesProvider.GetString("STE_LABEL_OTHERS"), otherPermits));
            }
        }

        return parkingPermitsGroups;
    }
}
