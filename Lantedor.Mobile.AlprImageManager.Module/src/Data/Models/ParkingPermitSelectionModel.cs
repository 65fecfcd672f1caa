/*
 * Immutable pairing of permit groups keyed by permit type with the selected type. The dictionary
 * has the shape that ParkingPermitsGroupModel.FromParkingPermitsData returns and is stored by
 * reference.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Lantedor.Mobile.AlprImageManager.Data.API;

namespace Lantedor.Mobile.AlprImageManager.Data.Models;

public sealed class ParkingPermitSelectionModel
{
    public ParkingPermitSelectionModel(IDictionary<ParkingPermitType, ObservableCollection<ParkingPermitsGroupModel>> parkingPermitsGroups, ParkingPermitType selectedParkingPermit)
    {
        ParkingPermitsGroups = parkingPermitsGroups;
        Type = selectedParkingPermit;
    }

    public IDictionary<ParkingPermitType, ObservableCollection<ParkingPermitsGroupModel>> ParkingPermitsGroups { get; }

    public ParkingPermitType Type { get; }
}
