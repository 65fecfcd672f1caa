/*
 * Builds the visual tree for one cardholder row in code: a SwipeView whose content is a persona
 * view and whose right-hand swipe items hold the activate and deactivate commands. Every control
 * reads its values through bindings, so the same tree works for whichever item later becomes its
 * binding context. Converters, styles and templates come from FindResource. It searches the parent
 * objects in parentValues first, then the application's resources, and throws if none has the key.
 */
using System.Collections.Generic;
using Lantedor.Mobile.UI.Behaviors;
using Lantedor.Mobile.UI.Components;
using Lantedor.Mobile.Windows.Controls.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;

namespace Lantedor.Mobile.AccessControl.Pages.AccessControl;

public partial class AccessControlPage
{
    private sealed partial class CardholderItemTemplate
    {
        /// <summary>
        /// Objects searched in order by FindResource. When this is null, only application resources
        /// are searched.
        /// </summary>
        private object[] parentValues;

        /// <summary>
        /// Each call returns a new, unshared SwipeView. Bindings are unresolved paths here and take
        /// their values from the binding context assigned afterwards.
        /// </summary>
        internal object LoadDataTemplate()
        {
            var swipeView = new SwipeView();
            var swipeViewTransition = new SwipeViewTransitionBehavior();

            // The name scope on the root lets the behavior be looked up as "swipeViewTransition"
            // within this row's tree.
            var nameScope = new NameScope();
            NameScope.SetNameScope(swipeView, nameScope);
            ((INameScope)nameScope).RegisterName("swipeViewTransition", swipeViewTransition);

            swipeView.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedToBackgroundColor")));

            // These two values configure the transition behavior before it is attached to the
            // swipe view.
            swipeViewTransition.SetValue(SwipeViewTransitionBehavior.ActivateThresholdWidthPercentageProperty, 0.6);
            swipeViewTransition.SetValue(SwipeViewTransitionBehavior.MaximumActivateThresholdWidthProperty, 215d);
            swipeView.Behaviors.Add(swipeViewTransition);

            // In Execute mode a full swipe invokes the item directly, and Close then shuts the
            // swipe view.
            var rightItems = new SwipeItems
            {
                Mode = SwipeMode.Execute,
                SwipeBehaviorOnInvoked = SwipeBehaviorOnInvoked.Close
            };

            // Activate item
            var activateItem = new SwipeItemView();
            activateItem.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanActivateCommandExecute"));
            activateItem.SetBinding(SwipeItemView.CommandProperty, new Binding("ActivateCommand"));
            // The parameter is a resource object, so a missing "False" key throws while the
            // template is being built.
            activateItem.CommandParameter = FindResource("False");

            var activateVisibility = new MultiBinding
            {
                Converter = (IMultiValueConverter)FindResource("MultiBooleanAndConverter")
            };
            // Visibility combines the negated IsActive with HasChangeStatusPrivileges. The
            // deactivate item uses IsActive without negation.
            activateVisibility.Bindings.Add(new Binding("IsActive", converter: (IValueConverter)FindResource("Not")));
            activateVisibility.Bindings.Add(new Binding("HasChangeStatusPrivileges"));
            activateItem.SetBinding(VisualElement.IsVisibleProperty, activateVisibility);

            // The star columns split the width 40:60. For a 200-wide item, column 0 gets 80 and
            // the label's column 1 gets 120. Column 0 holds nothing and only shows the grid
            // background.
            var activateGrid = new Grid
            {
                ColumnSpacing = 0d,
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(40d, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(60d, GridUnitType.Star)))
            };

            var activateBackground = new MultiBinding
            {
                Converter = (IMultiValueConverter)FindResource("CardholderSwipeStatusToColorConverter")
            };
            // The source is the behavior instance, not the binding context, so the color follows
            // the swipe progress the behavior reports.
            activateBackground.Bindings.Add(new Binding("CurrentSwipeThresholdPercentage", source: swipeViewTransition));
            // "." passes the whole bound item as the second converter input.
            activateBackground.Bindings.Add(new Binding("."));
            activateGrid.SetBinding(VisualElement.BackgroundColorProperty, activateBackground);

            var activateLabel = new ExtendedLabel();
            Grid.SetColumn(activateLabel, 1);
            activateLabel.SetBinding(Label.TextProperty, new Binding("ActivateCommandText"));
            activateLabel.Style = (Style)FindResource("SwipeLabel");
            activateGrid.Children.Add(activateLabel);

            activateItem.Content = activateGrid;
            rightItems.Add(activateItem);

            // Deactivate item
            var deactivateItem = new SwipeItemView();
            deactivateItem.SetBinding(VisualElement.IsEnabledProperty, new Binding("CanDeactivateCommandExecute"));
            deactivateItem.SetBinding(SwipeItemView.CommandProperty, new Binding("DeactivateCommand"));

            var deactivateVisibility = new MultiBinding
            {
                Converter = (IMultiValueConverter)FindResource("MultiBooleanAndConverter")
            };
            // This must stay in step with the activate item's visibility, because the two items
            // differ only in whether IsActive is negated.
            deactivateVisibility.Bindings.Add(new Binding("IsActive"));
            deactivateVisibility.Bindings.Add(new Binding("HasChangeStatusPrivileges"));
            deactivateItem.SetBinding(VisualElement.IsVisibleProperty, deactivateVisibility);

            var deactivateGrid = new Grid
            {
                ColumnSpacing = 0d,
                ColumnDefinitions = new ColumnDefinitionCollection(
                    new ColumnDefinition(new GridLength(40d, GridUnitType.Star)),
                    new ColumnDefinition(new GridLength(60d, GridUnitType.Star)))
            };

            var deactivateBackground = new MultiBinding
            {
                Converter = (IMultiValueConverter)FindResource("CardholderSwipeStatusToColorConverter")
            };
            deactivateBackground.Bindings.Add(new Binding("CurrentSwipeThresholdPercentage", source: swipeViewTransition));
            deactivateBackground.Bindings.Add(new Binding("."));
            deactivateGrid.SetBinding(VisualElement.BackgroundColorProperty, deactivateBackground);

            var deactivateLabel = new ExtendedLabel();
            Grid.SetColumn(deactivateLabel, 1);
            deactivateLabel.SetBinding(Label.TextProperty, new Binding("DeactivateCommandText"));
            deactivateLabel.Style = (Style)FindResource("SwipeLabel");
            deactivateGrid.Children.Add(deactivateLabel);

            deactivateItem.Content = deactivateGrid;
            rightItems.Add(deactivateItem);

            // Both items are always added, and visibility bindings decide which ones show for a
            // given item.
            swipeView.RightItems = rightItems;

            // Cardholder persona
            var personaView = new CardholderPersonaView();
            personaView.ControlTemplate = (ControlTemplate)FindResource("PersonaViewListModeControlTemplate");
            personaView.SetBinding(PersonaView.NameProperty, new Binding("DisplayName"));
            personaView.SetBinding(PersonaView.PictureProperty, new Binding("PictureData"));
            // The badge converter receives the whole item rather than a single property.
            personaView.SetBinding(PersonaView.IsBadgeVisibleProperty,
                new Binding(".", converter: (IValueConverter)FindResource("ICardholderItemToBoolConverter")));
            // Uses the same selection-to-color binding as the swipe view, so the content and the
            // row behind it match.
            personaView.SetBinding(VisualElement.BackgroundColorProperty,
                new Binding("IsSelected", converter: (IValueConverter)FindResource("SelectedToBackgroundColor")));

            swipeView.Content = personaView;
            return swipeView;
        }

        private object FindResource(string key)
        {
            // Entries that are not VisualElements are skipped. The first element whose Resources
            // has the key wins, so earlier parents shadow later ones.
            if (parentValues != null)
            {
                foreach (object parent in parentValues)
                {
                    // Parents that hold resources are visual elements.
                    if (parent is VisualElement provider
                        && provider.Resources.TryGetValue(key, out object value))
                    {
                        return value;
                    }
                }
            }

            // This is the fallback when no parent matches. If Application.Current is null, the
            // lookup goes straight to the exception.
            if (Application.Current is Application application
                && application.Resources.TryGetValue(key, out object applicationValue))
            {
                return applicationValue;
            }

            // Nothing is returned for an unknown key. The call sites cast the result, so a
            // resource of the wrong type throws InvalidCastException there instead.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
