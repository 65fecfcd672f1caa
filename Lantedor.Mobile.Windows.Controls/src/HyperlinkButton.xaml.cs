using System.ComponentModel;
using System.Windows.Input;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;
using Lantedor.Mobile.UI.Components;

namespace Lantedor.Mobile.Windows.Controls;

/// <summary>
/// Implements a button/link control that handles Tap gestures and presents itself as a <see cref="Label"/>.
/// </summary>
public partial class HyperlinkButton : ExtendedContentView, IDestructible
{
    #region Bindable Properties

    /// <summary>
    /// Identifies the <see cref="CommandParameter"/> bindable property.
    /// </summary>
    public static BindableProperty CommandParameterProperty = BindableProperty.Create("CommandParameter", typeof(object), typeof(HyperlinkButton), null, propertyChanged: OnPropertyCommandParameterChanged);

    /// <summary>
    /// Identifies the <see cref="Command"/> bindable property.
    /// </summary>
    public static BindableProperty CommandProperty = BindableProperty.Create("Command", typeof(ICommand), typeof(HyperlinkButton), null, propertyChanged: OnPropertyCommandChanged);

    /// <summary>
    /// Identifies the <see cref="Text"/> bindable property.
    /// </summary>
    public static BindableProperty TextProperty = BindableProperty.Create("Text", typeof(string), typeof(HyperlinkButton), string.Empty);

    /// <summary>
    /// Identifies the <see cref="FontAttributes"/> bindable property.
    /// </summary>
    public static BindableProperty FontAttributesProperty = BindableProperty.Create("FontAttributes", typeof(FontAttributes), typeof(HyperlinkButton), FontAttributes.None);
    #endregion

    #region Public Properties

    /// <summary>
    /// Gets the command executed when the this <see cref="HyperlinkButton"/> is tapped.
    /// </summary>
    public ICommand Command
    {
        get { return (ICommand)GetValue(CommandProperty); }

        set { SetValue(CommandProperty, value); }
    }

    /// <summary>
    /// Gets the command parameter.
    /// </summary>
    public object CommandParameter
    {
        get { return GetValue(CommandParameterProperty); }

        set { SetValue(CommandParameterProperty, value); }
    }

    /// <summary>
    /// Gets a value that indicates whether the <see cref="HyperlinkButton"/> has been destroyed
    /// </summary>
    public bool IsDestroyed
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the command executed when the this <see cref="HyperlinkButton"/> is tapped.
    /// </summary>
    public ICommand TapCommand
    {
        get;
        private set;
    }

    /// <summary>
    /// Gets the text of the <see cref="Label"/>.
    /// </summary>
    public string Text
    {
        get { return (string)GetValue(TextProperty); }

        set { SetValue(TextProperty, value); }
    }
    
    /// <summary>
    /// Gets the font attributes of the <see cref="Label"/>.
    /// </summary>
    public FontAttributes FontAttributes
    {
        get { return (FontAttributes)GetValue(FontAttributesProperty); }

        set { SetValue(FontAttributesProperty, value); }
    }
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="HyperlinkButton" /> class.
    ///  </summary>
    public HyperlinkButton()
    {
        // The tap command must exist before InitializeComponent, because the XAML binds the tap
        // gesture to TapCommand.
        var commandBuilder = InstanceResolver.Resolve<ICommandBuilder>();
        TapCommand = commandBuilder.Build(OnCommandTapExecuted, OnCommandTapCanExecute);
        // InitializeComponent creates _label. EvaluateCommand writes to _label, so a Command or
        // CommandParameter assigned before this point would find it unset.
        InitializeComponent();
    }

    #region Property Changed Handlers

    private static void OnPropertyCommandChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = bindable as HyperlinkButton;
        if (control != null)
        {
            // Unhooking the previous command keeps it from holding a reference to this control and
            // from recolouring it after it has been replaced.
            if (oldValue is ICommand oldCommand)
            {
                oldCommand.CanExecuteChanged -= control.OnCommandCanExecuteChanged;
            }

            if (newValue is ICommand newCommand)
            {
                newCommand.CanExecuteChanged += control.OnCommandCanExecuteChanged;
            }

            // Re-evaluating on every command swap recolours the label at once, including when the
            // command becomes null, which shows the disabled colour.
            control.EvaluateCommand();
        }
    }

    private static void OnPropertyCommandParameterChanged(BindableObject bindable, object oldValue, object newValue)
    {
        var control = bindable as HyperlinkButton;
        if (control != null)
        {
            // Only parameters that raise property notifications are watched. A plain value is
            // checked once here, and again only when the command raises CanExecuteChanged.
            if (oldValue is INotifyPropertyChanged oldNotifyProperty)
            {
                oldNotifyProperty.PropertyChanged -= control.OnCommandParameterPropertyChanged;
            }

            if (newValue is INotifyPropertyChanged newNotifyProperty)
            {
                // A property change on the bound parameter object can change the command's
                // CanExecute result, so the colour is rechecked on any change.
                newNotifyProperty.PropertyChanged += control.OnCommandParameterPropertyChanged;
            }

            control.EvaluateCommand();
        }
    }
    #endregion

    #region Events

    private void OnCommandCanExecuteChanged(object sender, EventArgs eventArgs)
    {
        EvaluateCommand();
    }

    private void OnCommandParameterPropertyChanged(object sender, EventArgs eventArgs)
    {
        this.EvaluateCommand();
    }

    private bool OnCommandTapCanExecute()
    {
        // The tap command's availability follows the bound command and parameter, and this check
        // recolours the label each time it is queried.
        return EvaluateCommand();
    }

    private void OnCommandTapExecuted()
    {
        // The bound command is called without a CanExecute check here. The tap command's own
        // CanExecute is what gates the call.
        Command?.Execute(CommandParameter);
    }
    #endregion

    #region IDestructible

    /// <summary>
    /// Performs instance clean up tasks.
    /// </summary>
    public void Destroy()
    {
        // Destroy unhooks only the command and parameter bound now. Handlers on earlier values
        // were already removed when those values were replaced.
        if (this.Command != null)
        {
            this.Command.CanExecuteChanged -= OnCommandCanExecuteChanged;
        }

        var notifyPropertyChanged = CommandParameter as INotifyPropertyChanged;
        if (notifyPropertyChanged != null)
        {
            notifyPropertyChanged.PropertyChanged -= OnCommandParameterPropertyChanged;
        }

        // This flag is only recorded. Nothing in this control reads it, and tapping still runs the
        // command after Destroy.
        IsDestroyed = true;
    }
    #endregion

    private bool EvaluateCommand()
    {
        // Determining if the command can execute or not can be time consuming. 
        // So in order to determine if it can execute only once, this method returns the result of Command.CanExecute().
        // This is important when initializing the IsEnabled property.
        var canExecute = Command?.CanExecute(CommandParameter) ?? false;

        // Can't use the visual state manager here unfortunately because this is evaluated before
        // this custom ContentView is actually instanciated to its derived class type (in the case of a label button for example)
        // and so the state transition can't be found.
        // This is actually happening when using this control (or derived types ot it, such as the label button) in a xaml, since the content
        // will be null, missing styles and stuff.
        _label.SetDynamicResource(Label.TextColorProperty, canExecute ? "Accent" : "ForegroundDisabledColor");
        // With no command the result is false, so a link without a command shows the disabled
        // colour and cannot be tapped.
        return canExecute;
    }
}
