/*
 * Tests three core services. One group checks how session descriptions are split into media
 * sections. Another checks how the data migrator reads and writes depending on its migration
 * status. The last checks when the call-state service notifies listeners. The migrator is built
 * over two dictionaries, one standing for the old store and one for the new, so each assertion can
 * look at where a value ended up.
 */
using Lantedor.Mobile.Core.SDP;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Core.Services.DataMigration;
using Lantedor.Mobile.Core.Services.SDP;
using Xunit;

namespace Lantedor.Tests.Core;

public class SDPServiceTests
{
    /// <summary>
    /// The session-level line sets sendrecv. The audio section has no direction of its own, the
    /// first video section says recvonly, and the second video section has port 0 and says
    /// inactive.
    /// </summary>
    private const string Offer =
        "v=0\r\no=- 1 2 IN IP4 127.0.0.1\r\ns=-\r\nt=0 0\r\na=sendrecv\r\n" +
        "m=audio 9 UDP/TLS/RTP/SAVPF 111\r\na=rtpmap:111 opus/48000/2\r\n" +
        "m=video 9 UDP/TLS/RTP/SAVPF 96\r\na=recvonly\r\n" +
        "m=video 0 UDP/TLS/RTP/SAVPF 97\r\na=inactive\r\n";

    [Fact]
    public void MediaSectionsKeepTheirOwnDirectionElseTheSessions()
    {
        // ParseMediaReception is called with the raw text, CRLF line endings included.
        var sections = new SDPService().ParseMediaReception(Offer).ToList();

        // There is one section per m= line, in order. The audio section's SendReceive can only
        // come from the session-level line.
        Assert.Equal(3, sections.Count);
        Assert.Equal((SDPMediaTypesEnum.Audio, 9, MediaStreamStatusEnum.SendReceive), (sections[0].Media, sections[0].Port, sections[0].MediaStreamStatus));
        Assert.Equal((SDPMediaTypesEnum.Video, 9, MediaStreamStatusEnum.ReceiveOnly), (sections[1].Media, sections[1].Port, sections[1].MediaStreamStatus));
        Assert.Equal((SDPMediaTypesEnum.Video, 0, MediaStreamStatusEnum.Inactive), (sections[2].Media, sections[2].Port, sections[2].MediaStreamStatus));
    }

    [Fact]
    public void EmptyDescriptionHasNoSection()
    {
        // Null input gives an empty sequence, not an exception.
        Assert.Empty(new SDPService().ParseMediaReception(null));
    }
}

public class DataMigratorTests
{
    private readonly Dictionary<string, string> _old = new();
    private readonly Dictionary<string, string> _new = new();

    /// <summary>
    /// Going by what each delegate does, the builder takes: read old, read new, remove old, write
    /// old and write new. Only the migration status changes between tests.
    /// </summary>
    private IDataMigrator<string, string> Build(MigrationStatus status) =>
        new DataMigratorBuilderFactory().CreateDataMigratorBuilder<string, string>(
                key => Task.FromResult(_old.GetValueOrDefault(key)),
                key => Task.FromResult(_new.GetValueOrDefault(key)),
                key => { _old.Remove(key); return Task.CompletedTask; },
                (key, value) => { _old[key] = value; return Task.CompletedTask; },
                (key, value) => { _new[key] = value; return Task.CompletedTask; })
            .WithMigrationStatus(status)
            .Build();

    [Fact]
    public async Task UnderWayDataFoundOnlyAtTheOldPlaceMovesToTheNewOne()
    {
        _old["a"] = "token";

        // While migration is under way, a value found only in the old store is returned, copied to
        // the new store and removed from the old one.
        Assert.Equal("token", await Build(MigrationStatus.AtLeastOne).GetAndMigrateAsync("a"));
        Assert.Equal("token", _new["a"]);
        Assert.False(_old.ContainsKey("a"));
    }

    [Fact]
    public async Task UnderWayNewDataWinsAndWritesLeaveNoOldCopy()
    {
        _old["a"] = "stale";
        _new["a"] = "fresh";
        var migrator = Build(MigrationStatus.AtLeastOne);

        // With both stores holding a value, the new store's value is returned and the stale one is
        // ignored.
        Assert.Equal("fresh", await migrator.GetAndMigrateAsync("a"));
        // Under way, a write goes to the new store and removes any old copy.
        await migrator.SetMigratableDataAsync("a", "newer");
        Assert.Equal("newer", _new["a"]);
        Assert.False(_old.ContainsKey("a"));
    }

    [Fact]
    public async Task NotStartedReadsAndWritesTheOldPlaceOnly()
    {
        // With no migration started, the write goes to the old store and the read comes from
        // there. The new store stays empty.
        var migrator = Build(MigrationStatus.None);
        await migrator.SetMigratableDataAsync("a", "token");

        Assert.Equal("token", await migrator.GetAndMigrateAsync("a"));
        Assert.Empty(_new);
    }
}

public class AppCallStateServiceTests
{
    [Fact]
    public void ListenersHearOnlyRealChanges()
    {
        var service = new AppCallStateService();
        var heard = new List<AppCallStateChangedEventArgs>();
        service.AppCallStateChanged += (_, e) => heard.Add(e);

        // The same state and video flag sent twice raise only one event. The switch to Normal
        // raises a second, so two are heard in all.
        service.UpdateCallState(AppCallState.InCallForeground, true);
        service.UpdateCallState(AppCallState.InCallForeground, true);
        service.UpdateCallState(AppCallState.Normal, false);

        Assert.Equal(2, heard.Count);
        Assert.Equal((AppCallState.InCallForeground, true), (heard[0].AppCallState, heard[0].IsUsingVideo));
        // The current state follows the last update.
        Assert.Equal(AppCallState.Normal, service.AppCallState);
    }
}
