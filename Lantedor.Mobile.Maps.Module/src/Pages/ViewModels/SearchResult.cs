/*
 * Wraps one searcher result for display: fields are copied once together with a computed distance,
 * and only Details can change later. UpdateParents replaces Details with an area path taken from
 * the last node of the given chain.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Lantedor.Client;
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Microsoft.Maui;

namespace Lantedor.Mobile.Maps.Pages.ViewModels;

public sealed class SearchResult : Bindable
{
    private string? _details;

    public Distance? Distance { get; }

    public string Text { get; }

    public string? Details
    {
        get => _details;
        set => SetProperty(ref _details, value);
    }

    public Icons? Icon { get; }

    public IImageSource? Image { get; }

    public ICommand OnTappedCommand { get; }

    public MapSearcherResult InnerResult { get; }

    internal SearchResult(MapSearcherResult result, Distance? distance)
    {
        Distance = distance;
        Text = result.Title;
        Details = result.Details;
        Icon = result.Icon;
        Image = result.Image;
        OnTappedCommand = result.OnTappedCommand;
        InnerResult = result;
    }

    public void UpdateParents(List<IEntityNode> recursiveParents)
    {
        if(recursiveParents == null || !recursiveParents.Any())
            return;

        var entityParents = new List<string>();
        // Example: last node A with areas [B], B with areas [C], C with none: Parent collects [A,
        // B], since C is not added, and Details becomes "B / A".
        var lastParent = recursiveParents.Last();
        Parent(lastParent, ref entityParents);

        // reverse the location hierarchy in correct display order
        if(entityParents.Any())
        {
            entityParents.Reverse();
            Details = string.Join(" / ", entityParents);
        }
    }

    private void Parent(IEntityNode parent, ref List<string> parentNames)
    {
        // A "SystemConfigurations" node ends the walk without adding its name; only the first area
        // of each node is followed.
        if(parent.EntityType == "SystemConfigurations")
            return;

        if(parent.Areas == null || !parent.Areas.Any())
            return;

        var firstParent = parent.Areas.First();
        parentNames.Add(parent.Name);
        Parent(firstParent, ref parentNames);
    }
}
