/*
 * When triggered, sets the button's text color from the Accent resource if IsPressed is set,
 * otherwise from ForegroundColor.
 */
namespace Lantedor.Mobile.Windows.Controls.Actions;

public sealed class ButtonTintColorTriggerAction : TriggerAction<Button>
{
    public bool IsPressed { get; set; }

    protected override void Invoke(Button sender)
    {
        sender.SetDynamicResource(Button.TextColorProperty, IsPressed ? "Accent" : "ForegroundColor");
    }
}
