/*
 * Two small sealed holders each carry one DisplayOptionsData set once in the constructor, one
 * passed into a navigation and one handed back as its result; the base class of the parameters
 * type takes DisplayOptionsResults as its type argument, which links the two.
 */
using Lantedor.Mobile.AccessControl.Data;
using Lantedor.Mobile.Core.Navigation;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public sealed class DisplayOptionsParameters : TaskCompletionNavigationParameters<DisplayOptionsResults>
{
    public DisplayOptionsData DisplayOptionsData { get; }

    public DisplayOptionsParameters(DisplayOptionsData displayOptionsData)
    {
        DisplayOptionsData = displayOptionsData;
    }
}

public sealed class DisplayOptionsResults
{
    public DisplayOptionsData DisplayOptionsData { get; }

    public DisplayOptionsResults(DisplayOptionsData displayOptionsData)
    {
        DisplayOptionsData = displayOptionsData;
    }
}
