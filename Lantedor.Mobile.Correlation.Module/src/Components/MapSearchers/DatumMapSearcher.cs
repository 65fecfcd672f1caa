/*
 * Builds map search results from correlation datums near the user's current location. Only the All
 * search type runs a query, and the text length sets the query distance: empty text searches
 * within the correlation radius, one to three characters skip the query entirely, and longer text
 * searches out to Earth's average radius. Each returned datum is formatted into a name,
 * description and image on a background task, and wrapped in a tappable result. Tapping a result
 * moves the map view to that datum and places a search pin on it.
 */
using System.Diagnostics;
using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Correlation.Common;
using Lantedor.Mobile.Correlation.Maps;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Plugins.Correlation.DatumVisualization;
using Lantedor.Sdk.Rest.Client.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Maui;

namespace Lantedor.Mobile.Correlation.Components.MapSearchers;

/// <summary>
/// Searcher for regular datum items
/// </summary>
internal sealed class DatumMapSearcher : MapSearcher
{
    private readonly ICorrelationService _correlationService;
    private readonly IDatumFormattingService _datumFormattingService;
    private readonly ICommandBuilder _commandBuilder;

    #region Constructors

    /// <iconstructor/>
    public DatumMapSearcher(IWorkspaceSecurityCenterClient scClient, IMapService mapService, ICorrelationService correlationService, IDatumFormattingService datumFormattingService, ICommandBuilder commandBuilder)
        : base(scClient, mapService)
    {
        _correlationService = correlationService;
        _datumFormattingService = datumFormattingService;
        _commandBuilder = commandBuilder;
    }

    #endregion

    #region Properties

    /// <inheritdoc/>
    public override Guid UniqueId => Id;

    #endregion

    #region Methods

    /// <inheritdoc/>
    public override async Task<MapSearchResults> SearchAsync(MapSearcherContext context, CancellationToken token)
    {
        List<MapSearcherResult> results = [];
        if (context.Type is MapSearchType.All)
        {
            // The Earth's-radius default means text searches of four or more characters are not
            // limited by distance from the current location.
            var distance = Distance.EarthsAverageRadius;
            var skipQuery = false;
            if (string.IsNullOrEmpty(context.Text))
            {
                distance = _correlationService.CorrelationRadius;
            }
            else if (context.Text.Length <= 3)
            {
                // Skip query, OnGoing offline search will be too long...
                skipQuery = true;
            }

            if (!skipQuery)
            {
                var timeRange = _correlationService.CorrelationTimeRange;

                // The time range and result cap come from the correlation service and the context,
                // so every query, with or without text, uses the same time window.
                var datums = await _correlationService.QueryAsync(context.CurrentLocation, distance, timeRange, context.Text, maxResults: context.MaxResults);

                // Cancellation is checked only after the query returns, so a cancelled search
                // still waits for the query to finish. It then returns an empty result, like the
                // skip path does.
                if (token.IsCancellationRequested)
                {
                    return new MapSearchResults(true);
                }

                if (datums is not null)
                {
                    // Formatting runs off the calling thread. The await makes sure the results
                    // list is complete before it is returned.
                    await Task.Factory.StartNew(() =>
                    {
                        var stopwatch = new Stopwatch();
                        stopwatch.Start();
                        foreach (var datum in datums)
                        {
                            // Any exception while formatting one datum drops only that datum, and
                            // the loop moves on to the next one.
                            try
                            {
                                var (name, description) = _datumFormattingService.GetDetails(datum);

                                // A datum is left out unless its formatted name is a non-empty
                                // string. A missing or non-string description becomes null.
                                if (name.Value is not string nameString)
                                {
                                    continue;
                                }

                                var descriptionString = description.Value as string;

                                if (string.IsNullOrEmpty(nameString))
                                {
                                    // Do not pollute the search results with empty matches
                                    continue;
                                }

                                var icon = _datumFormattingService.GetIcon(datum);
                                // An image is set only when the icon wraps a DatumImageWrapper;
                                // any other icon gives a result with no image.
                                var imageSource = (icon?.Icon as DatumImageWrapper)?.ImageSource;
                                var resultItem = new DatumMapObject(datum);
                                var mapSearcherResult = new DatumMapSearcherResult(base.MapService, _commandBuilder, resultItem, nameString, descriptionString, imageSource);
                                results.Add(mapSearcherResult);
                            }
#pragma warning disable CA1031 // Do not catch general exception - Catch all exceptions related to lower level map searching features
                            catch
                            {
                                // Ignore these datums
                            }
#pragma warning restore CA1031 // Do not catch general exception
                        }
                        stopwatch.Stop();
                    });
                    return new MapSearchResults(true, results);
                }
            }
        }

        // Non-All search types, short text and a null query result all end here with no items.
        return new MapSearchResults(true);
    }

    #endregion

    #region Nested types

    /// <summary>
    /// A result for one datum that knows how to bring its datum into view when tapped.
    /// </summary>
    internal sealed class DatumMapSearcherResult : MapSearcherResult
    {
        private readonly IMapService _mapService;
        private readonly DatumMapObject _mapObject;

        public DatumMapSearcherResult(IMapService mapService, ICommandBuilder commandBuilder, DatumMapObject mapObject, string name, string? description, ImageSource? imageSource)
            : base(mapObject, name)
        {
            _mapService = mapService;
            _mapObject = mapObject;
            Details = description;
            Icon = default(Icons);
            Image = imageSource;
            // Every datum result gets the same priority and is marked as an exact match, whatever
            // the search text was.
            Priority = 1;
            IsExactMatch = true;
            OnTappedCommand = commandBuilder.Build(OnSearchResultTapped);
        }

        private void OnSearchResultTapped()
        {
            // On tap, a bounds of 150 around the result's location is saved as the last tapped
            // bounds before it becomes the view area. A search pin is then placed on the datum.
            var spot = new GeoBounds(Location, 150);
            if (_mapService is not null)
            {
                _mapService.LastSearchResultTappedBounds = spot;
                _mapService.SetViewArea(spot);
                var searchPin = new SearchPinInfo(_mapObject);
                _mapService.SetSearchPin(searchPin);
            }
        }
    }
#endregion

    #region variables

    /// <summary>
    /// A fixed identifier, exposed through UniqueId, so the searcher has the same id in every
    /// instance and every run.
    /// </summary>
    private static readonly Guid Id = new("{DCEDBDA6-16DC-4078-AB1C-B98A58E7AADA}");
#endregion
}
