/*
 * Checks, on the shared signed-in session, that a threat level set through the threat level
 * service becomes its selection and shows as the only entry on the threat levels page. It also
 * checks that the page's reset empties that list, clears the service's selection and leaves reset
 * unavailable.
 */
using Lantedor.Mobile.General.Pages.ViewModels;
using Lantedor.Mobile.General.Services;
using Microsoft.Extensions.Logging.Abstractions;

namespace Lantedor.Tests.General;

/// <summary>
/// Threat levels against the stand-in: a threat level set on the system, shown on the threat levels page and reset from it.
/// </summary>
public sealed class ThreatLevelTests(GeneralSession session) : IClassFixture<GeneralSession>
{
    private static readonly Guid Lockdown = Guid.Parse("7e000000-0000-4000-8000-000000000001");

    [Fact]
    public async Task A_threat_level_set_on_the_system_shows_on_the_page_and_the_reset_clears_it()
    {
        var service = new ThreatLevelService(session.Client, session.Threads, NullLogger<ThreatLevelService>.Instance);
        Assert.True(await service.SetActiveThreatLevelAsync(Lockdown));
        Assert.Equal(Lockdown, service.SelectedThreatLevel?.Id);

        var page = new ThreatLevelsPageViewModel(null, session.Commands, service, session, session, session.Threads, NullLogger<ThreatLevelsPageViewModel>.Instance);
        await page.InitializeAsync(null);
        Assert.Equal([Lockdown], page.ThreatLevels.Select(level => level.Id));

        // Reset is awaited so the three checks below see its finished effect on both the page and
        // the service.
        await page.ResetCommand.ExecuteAsync();
        Assert.Empty(page.ThreatLevels);
        Assert.Null(service.SelectedThreatLevel);
        Assert.False(page.CanReset);
    }
}
