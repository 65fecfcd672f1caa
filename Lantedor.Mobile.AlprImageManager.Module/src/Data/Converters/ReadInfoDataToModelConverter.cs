/*
 * Maps between ReadInfo, the data form of a plate read, and ReadInfoModel. FromData parses the
 * Metadata JSON into scored values, keeps vehicle type, make-model and color only when their score
 * reaches the threshold, formats the local timestamp into a time line and a date line, and copies
 * parsed original values into EditedFields. ToData goes the other way, serializing EditedFields
 * back into the OriginalValues JSON. The private helpers log warnings and fall back to null, "-"
 * or an empty string, while errors in FromData or ToData themselves are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using Lantedor.Client.Extensions;
using Lantedor.Mobile.AlprImageManager.Data.API;
using Lantedor.Mobile.AlprImageManager.Data.Converters.Interfaces;
using Lantedor.Mobile.AlprImageManager.Data.Models;
using Lantedor.Mobile.AlprImageManager.Services.API;
using Lantedor.Mobile.Windows.Controls.Services;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.AlprImageManager.Data.Converters
{
    /// <summary>
    /// Converter used to map a <see cref="ReadInfo" /> instance to a <see cref="ReadInfoModel" /> instance.
    /// </summary>
    public sealed class ReadInfoDataToModelConverter : IConverter<ReadInfo, ReadInfoModel>
    {
        /// <summary>
        /// A metadata value is kept only when its score is at least 0.5; a score of 0.49 or a
        /// missing score shows "-" instead.
        /// </summary>
        private const float MetadataRetentionThreshold = 0.5F;
        private const string EmptyValue = "-";

        private readonly ITimeFormatService _timeFormatService;
        private readonly ILogger<ReadInfoDataToModelConverter> _logger;

        /// <summary>
        /// Initializes an instance of the <see cref="ReadInfoDataToModelConverter" /> class.
        /// </summary>
        /// <param name="timeFormatService">
        /// A <see cref="ITimeFormatService" /> service provider instance.
        /// </param>
        /// <param name="logger">
        /// A <see cref="ILogger{TCategoryName}" /> service provider instance.
        /// </param>
        public ReadInfoDataToModelConverter(ITimeFormatService timeFormatService, ILogger<ReadInfoDataToModelConverter> logger)
        {
            _timeFormatService = timeFormatService.ThrowIfNull();
            _logger = logger.ThrowIfNull();
        }

        /// <inheritdoc />
        public ReadInfoModel FromData(ReadInfo data)
        {
            try
            {
                // Both parses swallow their own errors and return null, so bad JSON in either
                // field never stops the conversion.
                var metadata = TryParseMetadata(data);
                var originalValues = TryParseOriginalValues(data);

                var type = TryExtractMetadataValue(ApiConstants.MetadataKeys.VehicleType, metadata);
                var model = TryExtractMetadataValue(ApiConstants.MetadataKeys.VehicleMakeModel, metadata);
                var color = TryExtractMetadataValue(ApiConstants.MetadataKeys.VehicleColor, metadata);
                // LocalDateTime already converts the offset to device local time, and
                // FormatDateTime passes convertToLocal false so it is not converted twice.
                var date = FormatDateTime(data.TimestampOffset.LocalDateTime);
                var readInfoModel = new ReadInfoModel(data.ReadId, data.UserName, data.PlateNumber, data.PlateState, data.TimestampOffset, date, data.Latitude, data.Longitude, type, model, color, data.Metadata);
                // Edited fields stay empty when OriginalValues is blank or cannot be parsed.
                if (originalValues != null)
                {
                    foreach (var item in originalValues)
                    {
                        readInfoModel.EditedFields.Add(item);
                    }
                }

                return readInfoModel;
            }
            catch (Exception e)
            {
                // Logs and then rethrows with throw; this keeps the stack trace, so callers still
                // see the failure.
                _logger.LogError("Converter couldn't parse ReadInfo inf ReadInfoModel, {0}", e.Message);
                throw;
            }
        }

        /// <inheritdoc />
        public ReadInfo ToData(ReadInfoModel model)
        {
            try
            {
                // EditedFields is stored as JSON text in OriginalValues, which
                // TryParseOriginalValues later reads back as a string-to-string dictionary.
                var editedFields = JsonSerializer.Serialize(model.EditedFields);
                return new ReadInfo(model.ReadId, model.UserName, model.PlateNumber, model.PlateState, model.TimeOffset, model.Latitude, model.Longitude, model.Metadata, editedFields);
            }
            catch (Exception e)
            {
                _logger.LogError("Converter couldn't parse ReadInfoModel into ReadInfo, {0}", e.Message);
                throw;
            }
        }

        private IDictionary<string, ScoredValue>? TryParseMetadata(ReadInfo data)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(data.Metadata))
                {
                    // The JSON must be an object that maps each key to a ScoredValue; a JSON null
                    // also yields null.
                    return JsonSerializer.Deserialize<Dictionary<string, ScoredValue>>(data.Metadata);
                }
            }
            catch (Exception e)
            {
                _logger.LogWarning("Read metadata could not be parsed properly, {0}", e.Message);
            }

            return null;
        }

        private IDictionary<string, string>? TryParseOriginalValues(ReadInfo data)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(data.OriginalValues))
                {
                    return JsonSerializer.Deserialize<Dictionary<string, string>>(data.OriginalValues);
                }
            }
            catch (Exception e)
            {
                _logger.LogWarning("Read original values could not be parsed properly, {0}", e.Message);
            }

            return null;
        }

        private string TryExtractMetadataValue(string name, IDictionary<string, ScoredValue>? metadata)
        {
            try
            {
                ScoredValue? scoredValue = null;
                // TryGetValue leaves scoredValue null when the key is absent, and a null
                // dictionary skips the lookup entirely.
                metadata?.TryGetValue(name, out scoredValue);

                // The pattern is false for a null value or a null Score: a score of 0.8 returns
                // the value, while 0.3 or no score returns "-".
                return scoredValue?.Score is >= MetadataRetentionThreshold
                    ? scoredValue.Value
                    : EmptyValue;
            }
            catch (Exception e)
            {
                _logger.LogWarning("Read original values could not be parsed properly, {0}", e.Message);
            }

            return EmptyValue;
        }

        private string FormatDateTime(DateTime dateTime)
        {
            try
            {
                // The time without seconds and the full date with a textual month are each trimmed
                // and placed on separate lines; a null from the service becomes empty.
                var time = _timeFormatService.ToTimeString(dateTime, convertToLocal: false, showSeconds: false, culture: null) ?? string.Empty;
                var date = _timeFormatService.ToDateString(dateTime, convertToLocal: false, showYear: true, isMonthTextual: true, culture: null) ?? string.Empty;
                return $"{time.Trim()}\n{date.Trim()}";
            }
            catch (Exception e)
            {
                _logger.LogWarning("Unable to parse datetime: {0}", e.Message);
                // A formatting failure leaves the date blank instead of failing the whole
                // conversion.
                return string.Empty;
            }
        }
    }
}
