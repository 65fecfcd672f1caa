/*
 * Checks a settings base class through a small subclass whose three properties are read and
 * written under fixed string keys, stored in a temporary directory. The tests cover unset keys
 * returning their defaults, values surviving a second storage object opened on the same directory,
 * change events raised only when a value actually changes, and a stored value of the wrong type
 * reading as the default. xUnit builds a new class instance for each test, so each test gets its
 * own directory, and Dispose removes it afterwards.
 */
using System.ComponentModel;
using Lantedor.Mobile.Core.Services;

namespace Lantedor.Tests.Core;

public sealed class PersistentSettingsTests : IDisposable
{
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, which keeps the folder name plain. The
    /// directory is not created here, so it may not exist if a test never writes.
    /// </summary>
    private readonly string _directory = Path.Combine(Path.GetTempPath(), "lantedor-settings-" + Guid.NewGuid().ToString("N"));

    private enum ViewingMode { List, Tiles }

    private sealed class SampleSettings : PersistentSettingsBase
    {
        public SampleSettings(IPersistentStorageService storage) : base(storage)
        {
        }

        public ViewingMode Mode
        {
            // Getter and setter share one key string, and a typo in either would split the setting
            // in two. Tiles is returned while nothing is stored under the key.
            get => ReadSetting("{6abd02a7-b7f1-4113-b338-af7e75d6a920}", ViewingMode.Tiles);
            set => WriteSetting("{6abd02a7-b7f1-4113-b338-af7e75d6a920}", value);
        }

        public int HistoryCount
        {
            get => ReadSetting("{A808C628-2F2F-4CFE-80A4-48AADA06A5A5}", 15);
            set => WriteSetting("{A808C628-2F2F-4CFE-80A4-48AADA06A5A5}", value);
        }

        public string Alias
        {
            // The type argument is spelled out because a bare null default gives the compiler
            // nothing to infer T from.
            get => ReadSetting<string>("{219E1FAA-9C5D-4289-A00F-FFB592C58DFA}", null);
            set => WriteSetting("{219E1FAA-9C5D-4289-A00F-FFB592C58DFA}", value);
        }
    }

    [Fact]
    public void Unset_settings_read_their_defaults()
    {
        var settings = new SampleSettings(new PersistentStorageService(_directory));

        Assert.Equal(ViewingMode.Tiles, settings.Mode);
        Assert.Equal(15, settings.HistoryCount);
        Assert.Null(settings.Alias);
    }

    [Fact]
    public void Written_settings_come_back_after_a_restart()
    {
        var settings = new SampleSettings(new PersistentStorageService(_directory));
        settings.Mode = ViewingMode.List;
        settings.HistoryCount = 3;
        settings.Alias = "Main site";

        // A second storage object on the same directory acts as the restart, so these reads can
        // only come from what the first instance persisted.
        var afterRestart = new SampleSettings(new PersistentStorageService(_directory));

        Assert.Equal(ViewingMode.List, afterRestart.Mode);
        Assert.Equal(3, afterRestart.HistoryCount);
        Assert.Equal("Main site", afterRestart.Alias);
        // GetAllSettings is keyed by property name, not by the storage key, and the entry holds
        // the boxed int 3.
        Assert.Equal(3, afterRestart.GetAllSettings()[nameof(SampleSettings.HistoryCount)]);
    }

    [Fact]
    public void A_write_notifies_its_property_only_when_the_value_changes()
    {
        var settings = new SampleSettings(new PersistentStorageService(_directory));
        var changed = new List<string>();
        ((INotifyPropertyChanged)settings).PropertyChanged += (_, e) => changed.Add(e.PropertyName);

        settings.HistoryCount = 20;
        // Writing the same value a second time must raise no event, so the list ends with exactly
        // one entry.
        settings.HistoryCount = 20;

        Assert.Equal(new[] { nameof(SampleSettings.HistoryCount) }, changed);
    }

    [Fact]
    public void A_value_stored_as_another_type_reads_as_the_default()
    {
        var storage = new PersistentStorageService(_directory);
        // This writes a string straight through the storage under HistoryCount's key, bypassing
        // the typed setter, so the read below has to reject it.
        storage.WriteSetting("{A808C628-2F2F-4CFE-80A4-48AADA06A5A5}", "not a number");

        Assert.Equal(15, new SampleSettings(storage).HistoryCount);
    }

    public void Dispose()
    {
        // Checked first because a test that only reads never creates the directory.
        if (Directory.Exists(_directory))
        {
            Directory.Delete(_directory, true);
        }
    }
}
