using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Core.Services.Commands;

using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.UI.ExternalModuleActions
{
   /// <summary>
   /// Provides extension methods for converting external module actions to external module action items.
   /// </summary>
   public static class ExternalModuleActionExtension
   {
      /// <summary>
      /// Converts an external module action to an external module action item.
      /// </summary>
      /// <typeparam name="TContext">The type of the context required by the external module action.</typeparam>
      /// <param name="externalModuleAction">The external module action to convert.</param>
      /// <param name="contextCreator">
      /// A delegate that creates and prepares an instance of the context required by the external module action (created
      /// on demand instead of instantiation).
      /// </param>
      /// <returns>An external module action item that represents the converted external module action.</returns>
      public static IExternalModuleActionItem ConvertToExternalModuleActionItem<TContext>(this IExternalModuleAction<TContext> externalModuleAction, Func<TContext> contextCreator)
          where TContext : new()
      {
         return new ExternalModuleActionItem<TContext>(externalModuleAction, contextCreator);
      }

      /// <summary>
      /// Converts a collection of external module actions to a collection of external module action items.
      /// </summary>
      /// <typeparam name="TContext">The type of the context required by the external module actions.</typeparam>
      /// <param name="externalModuleActions">The collection of external module actions to convert.</param>
      /// <param name="contextCreator">
      /// A delegate that creates and prepares an instance of the context required by the external module actions (created
      /// on demand instead of instantiation).
      /// </param>
      /// <returns>A collection of external module action items that represents the converted external module actions.</returns>
      public static IEnumerable<IExternalModuleActionItem> ConvertToExternalModuleActionItems<TContext>(this IEnumerable<IExternalModuleAction<TContext>> externalModuleActions, Func<TContext> contextCreator)
          where TContext : new()
      {
         // Count() enumerates the whole sequence once before the loop enumerates it again, so a
         // lazy source runs twice.
         if (externalModuleActions.Count() == 0)
         {
            return Enumerable.Empty<IExternalModuleActionItem>();
         }

         // Items are materialised into a list so each is created once; every item shares the same
         // contextCreator.
         List<IExternalModuleActionItem> items = new List<IExternalModuleActionItem>();

         foreach (IExternalModuleAction<TContext> content in externalModuleActions)
         {
            items.Add(content.ConvertToExternalModuleActionItem(contextCreator));
         }

         return items;
      }
   }

   /// <summary>
   /// Represents an item that is used to populate a Picker and trigger an external module action.
   /// </summary>
   internal sealed class ExternalModuleActionItem<TContext> : Bindable, IExternalModuleActionItem where TContext : new()
   {
      /// <summary>
      /// Nullable because Dispose clears it; every getter below then returns null instead of
      /// throwing.
      /// </summary>
      private IExternalModuleAction<TContext>? _externalModuleAction;

      /// <summary>
      /// Initializes a new instance of the <see cref="ExternalModuleActionItem{TContext}"/> class.
      /// </summary>
      /// <param name="externalModuleAction">The external module action presented by this item.</param>
      /// <param name="contextCreator">A delegate that creates the context passed to the action's command.</param>
      public ExternalModuleActionItem(IExternalModuleAction<TContext> externalModuleAction, Func<TContext> contextCreator)
      {
         // The item subscribes to the action's PropertyChanged below, so it stays referenced by
         // the action until Dispose unsubscribes.
         _externalModuleAction = externalModuleAction;

         // The context is created by contextCreator on every execution, not once here, so each run
         // gets a freshly prepared instance.
         Command = InstanceResolver.Resolve<ICommandBuilder>().WithName(GetType().Name)
            .ThatOmitsEventTracking()
            .ThatKeepsKeyboardVisibleWhenExecuted()
            .Build(() => _externalModuleAction.Command.Execute(contextCreator()), CanExecute);

         // The item forwards changes under the same property names, so bindings on DisplayText,
         // IsEnable and the others refresh when the action changes.
         _externalModuleAction.PropertyChanged += PropertyChangedForwarder;
      }

      /// <summary>
      /// Gets Display Text.
      /// </summary>
      public string? DisplayText => _externalModuleAction?.DisplayText;

      /// <summary>
      /// Gets Display Text color.
      /// </summary>
      public Microsoft.Maui.Graphics.Color? DisplayTextColor => _externalModuleAction?.DisplayTextColor;

      /// <summary>
      /// Gets the icon type of the external module action.
      /// </summary>
      public Client.Enums.Icons? Icon => _externalModuleAction?.Icon;

      /// <summary>
      /// Gets Icon type color.
      /// </summary>
      public Microsoft.Maui.Graphics.Color? IconColor => _externalModuleAction?.IconColor;

      /// <summary>
      /// Gets background color.
      /// </summary>
      public Microsoft.Maui.Graphics.Color? BackgroundColor => _externalModuleAction?.BackgroundColor;

      /// <summary>
      /// Gets whether the option is available or not.
      /// </summary>
      public bool? IsEnable => _externalModuleAction?.IsEnable;

      /// <summary>
      /// Gets whether the option is visible or not.
      /// </summary>
      public bool? IsVisible => _externalModuleAction?.IsVisible;

      /// <summary>
      /// Gets Command property.
      /// </summary>
      public ICommand? Command { get; private set; }

      /// <summary>
      /// Gets the identifier of the external module action.
      /// </summary>
      public Guid? Id => _externalModuleAction?.Id;

      /// <summary>
      /// Disposes this instance.
      /// </summary>
      public void Dispose()
      {
         // A second call finds the field null and does nothing, so Dispose may be called more than
         // once.
         if (_externalModuleAction != null)
         {
            _externalModuleAction.PropertyChanged -= PropertyChangedForwarder;

            // Command is cleared together with the action so a bound control cannot invoke it
            // after disposal.
            Command = null;
            _externalModuleAction = null;
         }
      }

      /// <summary>
      /// Determines whether the command can execute.
      /// </summary>
      /// <returns><c>true</c> if the command can execute; otherwise, <c>false</c>.</returns>
      private bool CanExecute()
      {
         // After disposal the action is null, so this reports false rather than throwing.
         return _externalModuleAction?.Command.CanExecute(null) ?? false;
      }

      /// <summary>
      /// Handles the property changed event of the external module action.
      /// </summary>
      /// <param name="sender">The sender of the event.</param>
      /// <param name="args">The event arguments.</param>
      private void PropertyChangedForwarder(object? sender, System.ComponentModel.PropertyChangedEventArgs args)
      {
         // The property name is passed through unchanged; this relies on the item's properties
         // being named like the action's.
         RaisePropertyChanged(args.PropertyName);
      }
   }
}
