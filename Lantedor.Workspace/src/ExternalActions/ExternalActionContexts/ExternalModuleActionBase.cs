/*
 * Base for actions that one module offers on another module's screens. Derived classes set the
 * shown text, colours, icon and state through protected setters, which raise change notification.
 * They implement ExecuteAsync, which the Command built in the constructor runs with the screen's
 * context.
 */
using Lantedor.Client.Enums;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;

namespace Lantedor.Workspace.ExternalActions.ExternalActionContexts;

/// <summary>
/// Base of the actions a module offers to another module's screens: what the action shows and
/// the command that runs it with the screen's context.
/// </summary>
public abstract class ExternalModuleActionBase<TContext> : Bindable, IExternalModuleAction<TContext>
{
    private Guid? _id;
    private string _displayText;
    private Color _displayTextColor;
    private Icons? _icon;
    private Color _iconColor;
    private Color _backgroundColor;
    private bool _isEnable;
    /// <summary>
    /// Actions start visible but disabled, since _isEnable defaults to false.
    /// </summary>
    private bool _isVisible = true;

    protected ExternalModuleActionBase(ICommandBuilder commandBuilder)
    {
        // The can-execute check reads IsEnable each time it is asked, so the command follows later
        // changes of that property.
        Command = commandBuilder.Build<TContext>(ExecuteAsync, _ => IsEnable);
    }

    public Guid? Id
    {
        get => _id;
        protected set => SetProperty(ref _id, value);
    }

    public string DisplayText
    {
        get => _displayText;
        protected set => SetProperty(ref _displayText, value);
    }

    public Color DisplayTextColor
    {
        get => _displayTextColor;
        protected set => SetProperty(ref _displayTextColor, value);
    }

    public Icons? Icon
    {
        get => _icon;
        protected set => SetProperty(ref _icon, value);
    }

    public Color IconColor
    {
        get => _iconColor;
        protected set => SetProperty(ref _iconColor, value);
    }

    public Color BackgroundColor
    {
        get => _backgroundColor;
        protected set => SetProperty(ref _backgroundColor, value);
    }

    public bool IsEnable
    {
        get => _isEnable;
        // Tells the command to re-ask its can-execute check, so controls bound to it enable or
        // disable with the action.
        protected set => SetProperty(ref _isEnable, value, () => Command.RaiseCanExecuteChanged());
    }

    public bool IsVisible
    {
        get => _isVisible;
        protected set => SetProperty(ref _isVisible, value);
    }

    public IAsyncCommand<TContext> Command { get; }

    /// <summary>
    /// Runs the action with the context the screen made.
    /// </summary>
    protected abstract Task ExecuteAsync(TContext context);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Derived classes override this to release what they hold; the base has nothing to release.
    /// </summary>
    protected virtual void Dispose(bool isDisposing)
    {
    }
}
