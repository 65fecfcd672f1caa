/*
 * Converts between the API's ParkingInfo and the view-side ParkingInfoModel in both directions.
 * The nested read record goes through a ReadInfo converter, while permit info and hotlist matches
 * are passed through unchanged. An exception from either direction is logged with its message and
 * then rethrown, so callers still see the failure.
 */
using System;

using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Converters.Interfaces;
using Lantedor.Mobile.AlprImageManager.Data.Models;

using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager.Data.Converters;

public sealed class
    ParkingInfoDataToModelConverter : IConverter<ParkingInfo, ParkingInfoModel>
{
#region Fields

    private readonly ILogger<ParkingInfoDataToModelConverter> _logger;
    private readonly IConverter<ReadInfo, ReadInfoModel> _readInfoDataToModelConverter;

#endregion

#region Constructors

    /// <summary>
    /// Takes the concrete read converter type but stores it only through its IConverter interface.
    /// Both dependencies are checked with ThrowIfNull before they are stored.
    /// </summary>
    public ParkingInfoDataToModelConverter(ReadInfoDataToModelConverter readInfoDataToModelConverter,
                                           ILogger<ParkingInfoDataToModelConverter> logger)
    {
        _readInfoDataToModelConverter = readInfoDataToModelConverter.ThrowIfNull();
        _logger = logger.ThrowIfNull();
    }

#endregion

#region Methods

    public ParkingInfoModel FromData(ParkingInfo data)
    {
        try
        {
            var readInfoModel = _readInfoDataToModelConverter.FromData(data.ReadInfo);
            return new ParkingInfoModel(readInfoModel, data.PermitInfo, data.HotlistsMatches);
        }
        catch (Exception e)
        {
            _logger.LogError("Converter couldn't parse ParkingInfo into ParkingInfoModel, {0}", e.Message);
            // A bare throw keeps the original stack trace; the log records only the message.
            throw;
        }
    }

    public ParkingInfo ToData(ParkingInfoModel model)
    {
        try
        {
            var readInfo = _readInfoDataToModelConverter.ToData(model.ReadInfo);
            return new ParkingInfo(readInfo, model.PermitInfo, model.HotlistsMatches);
        }
        catch (Exception e)
        {
            _logger.LogError("Converter couldn't parse ParkingInfoModel into ParkingInfo, {0}", e.Message);
            throw;
        }
    }

#endregion
}
