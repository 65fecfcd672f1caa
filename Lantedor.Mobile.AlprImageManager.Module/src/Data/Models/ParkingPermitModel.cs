/*
 * Bindable parking permit with a fixed Id and an editable Name and Type. FromData builds one from
 * API data and binds OnSelected to a closure that passes this same instance to the supplied
 * handler, so one shared handler can tell which permit was chosen. OnSelected is internal to this
 * assembly.
 */
using System;

using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.AlprImageManager.Data.Models;

public sealed class ParkingPermitModel : Bindable
{
    private string _name;
    private ParkingPermitType _type;

    public ParkingPermitModel(string id, string name, ParkingPermitType type)
    {
        Id = id;
        _name = name;
        _type = type;
    }

    internal Action? OnSelected { get; set; }
    public string Id { get; }

    public string Name
    {
        get => _name;
        set => SetProperty(ref _name, value);
    }

    public ParkingPermitType Type
    {
        get => _type;
        set => SetProperty(ref _type, value);
    }

    public static ParkingPermitModel FromData(ParkingPermit data, Action<ParkingPermitModel> onSelected)
    {
        var parkingPermit = new ParkingPermitModel(data.Id, data.Name, data.Type);
        parkingPermit.OnSelected = () => onSelected(parkingPermit);

        return parkingPermit;
    }
}
