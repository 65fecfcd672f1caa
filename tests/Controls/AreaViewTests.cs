using Lantedor.Tests.Server;
using Lantedor.Tests.Start;

namespace Lantedor.Tests.Controls;

/// <summary>
/// The area view as a new user reaches it from the side menu, signed in to the Security Center
/// stand-in: browsing areas and back through the breadcrumb, searching, filtering by type and
/// hiding offline entities; selecting several entities and acting on them, favourites included.
/// </summary>
[Collection(AppStartCollection.Name)]
public sealed class AreaViewTests(StandInServer server) : IClassFixture<StandInServer>
{
    private string[] SignedInAreaView(params string[] commands) =>
    [
        .. DrawerWidgetTests.SignInAsAdministrator(server.Address), "wait 20 Favorites",
        "menu", "tap Areaview", "wait 10 Head office", .. commands, "quit",
    ];

    /// <summary>The screens printed by each "show", in order.</summary>
    private static List<string> Shown(string transcript) =>
        transcript.Split("\n> ").Where(part => part.StartsWith("show", StringComparison.Ordinal)).ToList();

    [Fact]
    public void Areas_are_browsed_searched_and_filtered_by_type_and_offline_state()
    {
        var shown = Shown(DrawerWidgetTests.RunApp(SignedInAreaView(
            "tap Head office", "wait 10 Warehouse", "tap Warehouse", "wait 10 Yard gate", "show",
            // Offline entities hidden from the filters page.
            "tap 3", "wait 5 Offline entities", "tap Offline entities", "tap Apply", "wait 10 Loading dock", "show",
            // The breadcrumb leads back to the parent area.
            "tap 5", "wait 10 Office perimeter", "show",
            // Intrusion areas taken out of the entity types.
            "tap 3", "wait 5 Entity types", "tap Entity types", "wait 5 Intrusion area", "tap Intrusion area", "tap Done",
            "wait 5 Apply", "tap Apply", "wait 10 Server room", "show",
            // A search lists the matches wherever they are.
            "type 2 door", "enter 2", "wait 10 Front door", "show")));

        Assert.Equal(5, shown.Count);
        Assert.Contains("[5 Head office]", shown[0]);
        Assert.Contains(") Yard gate", shown[0]);
        Assert.Contains(") Loading dock", shown[1]);
        Assert.DoesNotContain("Yard gate", shown[1]);
        Assert.Contains(") Office perimeter", shown[2]);
        Assert.Contains(") Front door", shown[3]);
        Assert.DoesNotContain("Office perimeter", shown[3]);
        Assert.Contains(") Front door", shown[4]);
        Assert.DoesNotContain("Server room", shown[4]);
        Assert.DoesNotContain("Warehouse", shown[4]);
    }

    [Fact]
    public void Entities_selected_together_are_added_to_and_removed_from_the_favourites()
    {
        var shown = Shown(DrawerWidgetTests.RunApp(SignedInAreaView(
            "tap Head office", "wait 10 Server room", "tap AreaViewFilter", "wait 5 Select all",
            "tap Front door", "tap Server room", "wait 5 Show (2)", "show",
            "tap More actions", "wait 5 Add favorite", "tap Add favorite", "wait 5", "tap Cancel", "tap 4", "wait 10 Favorites", "show",
            "tap AreaViewFilter", "wait 5 Select all", "tap Front door", "tap Server room", "wait 5 Show (2)",
            "tap More actions", "wait 5 Remove favorite", "tap Remove favorite", "wait 5", "tap Cancel", "wait 5", "show",
            // An entity unticked on the page of the selection leaves the selection.
            "tap Head office", "wait 10 Server room", "tap AreaViewFilter", "wait 5 Select all", "tap Front door", "tap Server room",
            "wait 5 Show (2)", "tap More actions", "wait 5 Filter (2)", "tap Filter (2)", "wait 5 2 selected", "tap Front door", "tap Done",
            "wait 5 Show (1)", "show")));

        Assert.Equal(4, shown.Count);
        Assert.Contains("Show (1)", shown[3]);
        Assert.Contains("Show (2)", shown[0]);
        // At the root the favourites come first, under their own heading.
        Assert.Matches(@"\) Favorites\s+\d+\) Front door\s+\d+\) Server room\s+\d+\) System", shown[1]);
        Assert.DoesNotContain("Favorites", shown[2]);
        Assert.DoesNotContain("Front door", shown[2]);
        Assert.Contains(") Head office", shown[2]);
    }
}
