/*
 * Bindable view model for one parking read. The converted read record, its permit info and its
 * hotlist matches are fixed at construction, while the selection state and the image change over
 * time. Commands and an OnSelected callback are assigned afterwards by whoever owns the model. The
 * image starts null and is set only through ReplaceImage, which checks its argument with
 * ThrowIfNull.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Domain;
using Lantedor.Mobile.Core.Mvvm;

namespace Lantedor.Mobile.AlprImageManager.Data.Models;

public sealed class ParkingInfoModel : Bindable
{
    private ImageData? _image;
    private bool _isSelected;

    public ParkingInfoModel(ReadInfoModel readInfoModel, PermitInfo permitInfo, IList<HotlistInfo> hotlistsMatches)
    {
        ReadInfo = readInfoModel;
        PermitInfo = permitInfo;
        HotlistsMatches = hotlistsMatches;
        IsSelected = false;
    }

    public ReadInfoModel ReadInfo { get; }
    public PermitInfo PermitInfo { get; }
    public IList<HotlistInfo> HotlistsMatches { get; }

    public ICommand? NewReadCommand { get; set; }
    public ICommand? EditReadCommand { get; set; }
    public ICommand? AcceptReadCommand { get; set; }
    public ICommand? DiscardReadCommand { get; set; }
    /// <summary>
    /// Run by ReadHistoryPageViewModel's selection setter, which skips it when it is null.
    /// </summary>
    public Action? OnSelected { get; set; }

    public bool IsSelected
    {
        get => _isSelected;
        set => SetProperty(ref _isSelected, value);
    }

    public ImageData? Image
    {
        get => _image;
        private set => SetProperty(ref _image, value);
    }

    public void ReplaceImage(ImageData image)
    {
        Image = image.ThrowIfNull();
    }
}
