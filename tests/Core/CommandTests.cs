/*
 * Tests the command builder and the view-model busy flag. A small view model subclass reaches the
 * base class's busy-command factory, so several commands can share one IsBusy flag. Tests keep a
 * command running by having it await a TaskCompletionSource, check its state in the meantime, and
 * then release it. Other tests check builder options: single execution, observed properties and
 * parameter conversion.
 */
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Tests.Core;

public class CommandTests
{
    /// <summary>
    /// Exists to reach the base class's busy-command factory and to provide a property, raised
    /// through SetProperty, that a command can observe.
    /// </summary>
    private sealed class BusyViewModel : ViewModelBase
    {
        private int _count;

        public BusyViewModel(ICommandBuilder commandBuilder) : base(commandBuilder)
        {
        }

        public int Count
        {
            get => _count;
            set => SetProperty(ref _count, value);
        }

        /// <summary>
        /// Every command made here reads and sets the same IsBusy flag on this view model.
        /// </summary>
        public Lantedor.Mobile.Core.Commands.IAsyncCommand MakeBusyCommand(Func<Task> run) => CreateCommandThatObserveAndChangeIsBusy(run);
    }

    [Fact]
    public async Task BusyCommandsBlockEachOtherWhileOneRunsAndReleaseAfterwards()
    {
        var viewModel = new BusyViewModel(new CommandBuilder());
        var release = new TaskCompletionSource();
        var first = viewModel.MakeBusyCommand(() => release.Task);
        var second = viewModel.MakeBusyCommand(() => Task.CompletedTask);
        var secondChanges = 0;
        second.CanExecuteChanged += (_, _) => secondChanges++;

        // Not awaited: the command stays running until release is completed.
        var running = first.ExecuteAsync();

        Assert.True(viewModel.IsBusy);
        Assert.False(first.CanExecute());
        Assert.False(second.CanExecute());
        // Setting the busy flag made the other command raise CanExecuteChanged, so a bound control
        // could refresh.
        Assert.True(secondChanges > 0);

        release.SetResult();
        await running;

        Assert.False(viewModel.IsBusy);
        Assert.True(second.CanExecute());
    }

    [Fact]
    public async Task BusyFlagIsClearedWhenTheCommandFails()
    {
        var viewModel = new BusyViewModel(new CommandBuilder());
        var failing = viewModel.MakeBusyCommand(() => Task.FromException(new InvalidOperationException()));

        // The exception reaches the caller, and the busy flag is cleared anyway.
        await Assert.ThrowsAsync<InvalidOperationException>(failing.ExecuteAsync);

        Assert.False(viewModel.IsBusy);
    }

    [Fact]
    public async Task CommandThatPreventsMultipleExecutionsIgnoresASecondRun()
    {
        var release = new TaskCompletionSource();
        var runs = 0;
        var command = new CommandBuilder().ThatPreventsMultipleExecutions().Build(() => { runs++; return release.Task; });

        var firstRun = command.ExecuteAsync();
        // The second call returns at once without running the delegate, because the first run is
        // still pending; runs stays 1.
        await command.ExecuteAsync();

        Assert.Equal(1, runs);
        Assert.False(command.CanExecute());
        release.SetResult();
        await firstRun;
        // Once the first run completes, the command can execute again.
        Assert.True(command.CanExecute());
    }

    [Fact]
    public void ObservedPropertyRequeriesCanExecuteAndTheSetUpEndsWithBuild()
    {
        var builder = new CommandBuilder();
        var viewModel = new BusyViewModel(builder);
        // The observed property applies only to the command built next. The plain command, built
        // afterwards from the same builder, does not react to Count.
        var observing = builder.ThatObservesProperty(() => viewModel.Count).Build(() => { }, () => viewModel.Count > 0);
        var plain = builder.Build(() => { });
        int observingChanges = 0, plainChanges = 0;
        observing.CanExecuteChanged += (_, _) => observingChanges++;
        plain.CanExecuteChanged += (_, _) => plainChanges++;

        Assert.False(observing.CanExecute());
        viewModel.Count = 1;

        // Setting Count from 0 to 1 raises exactly one CanExecuteChanged on the observing command.
        Assert.Equal(1, observingChanges);
        Assert.Equal(0, plainChanges);
        Assert.True(observing.CanExecute());
    }

    [Fact]
    public void CommandDoesNotRunWhenItCannotExecuteAndConvertsItsParameter()
    {
        var received = new List<int>();
        var command = new CommandBuilder().Build<int>(received.Add, value => value > 0);

        ((System.Windows.Input.ICommand)command).Execute("5");
        command.Execute(-1);

        Assert.Equal(new[] { 5 }, received);
    }
}
