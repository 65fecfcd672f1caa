/*
 * Bindable plate region with a country name, an area name and an area code, each changed through
 * SetProperty. ToString shows the code and then the name: area code QC with area name Quebec gives
 * "QC (Quebec)". The country name is left out.
 */
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.AlprImageManager.Data.Models;

public sealed class PlateState : Bindable
{
    private string _countryName;
    private string _areaName;
    private string _areaCode;

    public PlateState(string countryName, string areaName, string areaCode)
    {
        _countryName = countryName;
        _areaName = areaName;
        _areaCode = areaCode;
    }

    public string CountryName
    {
        get => _countryName;
        set => SetProperty(ref _countryName, value);
    }

    public string AreaName
    {
        get => _areaName;
        set => SetProperty(ref _areaName, value);
    }

    public string AreaCode
    {
        get => _areaCode;
        set => SetProperty(ref _areaCode, value);
    }

    public override string ToString()
    {
        return $"{AreaCode} ({AreaName})";
    }
}
