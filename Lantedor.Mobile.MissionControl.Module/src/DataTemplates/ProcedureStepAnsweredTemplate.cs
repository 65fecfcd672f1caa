/*
 * Builds in code the view for one answered procedure-step activity item: a stack holding a
 * two-column grid, followed by a full time line. Six activity labels share the grid's first
 * column, and each is bound to be visible for one ActionType value, with the two Complete labels
 * further split on whether Comment is null. IsSingleItem chooses between a short time beside the
 * text and a full time under the grid, and the shared label style truncates text to one line in
 * that same mode. Every converter is fetched by key through GetResource while the tree is built,
 * so a missing key stops construction with an exception.
 */
using System.Collections.Generic;
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.UI.Components;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.MissionControl.DataTemplates
{
	public partial class ProcedureStepAnsweredTemplate : ResourceDictionary
	{
		private sealed partial class TemplateLoader
		{
			internal object LoadDataTemplate()
			{
				// Padding comes from the bound item, so each item can set its own spacing instead
				// of the template fixing it.
				var layout = new ExtendedStackLayout();
				layout.SetBinding(Layout.PaddingProperty, new Binding("Padding"));

				var grid = new ExtendedGrid();
				// The star column gives the activity text all remaining width; the auto column
				// only takes what the short time label in column 1 needs.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				// This label and the next differ only in the Comment test (IsNotNull here, IsNull
				// there), and MultiBooleanAndConverter joins that test with the ActionType check,
				// so a completion is shown with or without its comment.
				var completedWithCommentLabel = CreateActivityLabel();
				completedWithCommentLabel.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
				{
					Converter = (IMultiValueConverter)GetResource("MultiBooleanAndConverter"),
					Bindings =
					{
						CreateBinding("ActionType", "EnumToBoolConverter", ProcedureStepActionType.Complete),
						CreateBinding("Comment", "IsNotNullToBooleanConverter")
					}
				});
				// The text key goes to TextToBoldFormattedString as ConverterParameter, and the
				// bound values follow in the listed order: upper-cased UserName, StepName,
				// OptionName, Comment.
				completedWithCommentLabel.SetBinding(Label.FormattedTextProperty, CreateFormattedText(
					"STE_LABEL_USER_COMPLETED_STEP_WITH_OPTION_AND_COMMENT",
					CreateBinding("UserName", "TextToUpperConverter"),
					new Binding("StepName"),
					new Binding("OptionName"),
					new Binding("Comment")));
				completedWithCommentLabel.Style = CreateSingleItemStyle();
				grid.Children.Add(completedWithCommentLabel);

				var completedLabel = CreateActivityLabel();
				completedLabel.SetBinding(VisualElement.IsVisibleProperty, new MultiBinding
				{
					Converter = (IMultiValueConverter)GetResource("MultiBooleanAndConverter"),
					Bindings =
					{
						CreateBinding("ActionType", "EnumToBoolConverter", ProcedureStepActionType.Complete),
						CreateBinding("Comment", "IsNullToBooleanConverter")
					}
				});
				completedLabel.SetBinding(Label.FormattedTextProperty, CreateFormattedText(
					"STE_LABEL_USER_COMPLETED_STEP_WITH_OPTION",
					CreateBinding("UserName", "TextToUpperConverter"),
					new Binding("StepName"),
					new Binding("OptionName")));
				completedLabel.Style = CreateSingleItemStyle();
				grid.Children.Add(completedLabel);

				// A system completion names no user, so only StepName and OptionName are passed.
				var autoCompletedLabel = CreateActivityLabel();
				autoCompletedLabel.SetBinding(VisualElement.IsVisibleProperty,
					CreateBinding("ActionType", "EnumToBoolConverter", ProcedureStepActionType.SystemComplete));
				autoCompletedLabel.SetBinding(Label.FormattedTextProperty, CreateFormattedText(
					"STE_LABEL_STEP_AUTO_COMPLETED_WITH_OPTION",
					new Binding("StepName"),
					new Binding("OptionName")));
				autoCompletedLabel.Style = CreateSingleItemStyle();
				grid.Children.Add(autoCompletedLabel);

				// Going back shows NextStepName, not StepName.
				var previousLabel = CreateActivityLabel();
				previousLabel.SetBinding(VisualElement.IsVisibleProperty,
					CreateBinding("ActionType", "EnumToBoolConverter", ProcedureStepActionType.Previous));
				previousLabel.SetBinding(Label.FormattedTextProperty, CreateFormattedText(
					"STE_LABEL_USER_WENT_BACK_TO_THE_PREVIOUS_STEP",
					CreateBinding("UserName", "TextToUpperConverter"),
					new Binding("NextStepName")));
				previousLabel.Style = CreateSingleItemStyle();
				grid.Children.Add(previousLabel);

				var skippedLabel = CreateActivityLabel();
				skippedLabel.SetBinding(VisualElement.IsVisibleProperty,
					CreateBinding("ActionType", "EnumToBoolConverter", ProcedureStepActionType.Skip));
				skippedLabel.SetBinding(Label.FormattedTextProperty, CreateFormattedText(
					"STE_LABEL_USER_SKIPPED_STEP_WITH_COMMENT",
					CreateBinding("UserName", "TextToUpperConverter"),
					new Binding("StepName"),
					new Binding("Comment")));
				skippedLabel.Style = CreateSingleItemStyle();
				grid.Children.Add(skippedLabel);

				var resetLabel = CreateActivityLabel();
				resetLabel.SetBinding(VisualElement.IsVisibleProperty,
					CreateBinding("ActionType", "EnumToBoolConverter", ProcedureStepActionType.Reset));
				resetLabel.SetBinding(Label.FormattedTextProperty, CreateFormattedText(
					"STE_LABEL_USER_RESET_THE_USER_PROCEDURE_WITH_COMMENT",
					CreateBinding("UserName", "TextToUpperConverter"),
					new Binding("Comment")));
				resetLabel.Style = CreateSingleItemStyle();
				grid.Children.Add(resetLabel);

				// The activity labels never call Grid.SetColumn and so stay in column 0; this
				// label is put in column 1 and is visible only when IsSingleItem is false, through
				// NotConverter.
				var shortTimeLabel = new ExtendedLabel();
				Grid.SetColumn(shortTimeLabel, 1);
				shortTimeLabel.SetBinding(VisualElement.IsVisibleProperty, CreateBinding("IsSingleItem", "NotConverter"));
				shortTimeLabel.FontSize = Device.GetNamedSize(NamedSize.Body, shortTimeLabel.GetType());
				shortTimeLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");
				shortTimeLabel.SetBinding(Label.TextProperty, CreateBinding("ActivityTime", "ShortDateTimeToStringConverter"));
				grid.Children.Add(shortTimeLabel);

				layout.Children.Add(grid);

				// Counterpart of the short time: it is shown below the grid when IsSingleItem is
				// true and uses the full date format converter.
				var timeLabel = new ExtendedLabel();
				timeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSingleItem"));
				timeLabel.FontSize = Device.GetNamedSize(NamedSize.Body, timeLabel.GetType());
				timeLabel.SetDynamicResource(Label.TextColorProperty, "ForegroundColorSecondary");
				timeLabel.SetBinding(Label.TextProperty, CreateBinding("ActivityTime", "MCDateTimeToStringConverter"));
				layout.Children.Add(timeLabel);

				return layout;
			}

			/// <summary>
			/// A dynamic resource is used for the text color so that replacing ForegroundColor in
			/// the resources updates labels that already exist.
			/// </summary>
			private static ExtendedLabel CreateActivityLabel()
			{
				var label = new ExtendedLabel();
				label.SetDynamicResource(Label.TextColorProperty, "ForegroundColor");
				label.FontSize = Device.GetNamedSize(NamedSize.Body, label.GetType());
				return label;
			}

			/// <summary>
			/// Each call returns a new Style. Text wraps by word by default, and when IsSingleItem
			/// matches "True" the trigger switches to tail truncation with at most one line.
			/// </summary>
			private static Style CreateSingleItemStyle()
			{
				var singleItemTrigger = new DataTrigger(typeof(ExtendedLabel))
				{
					Binding = new Binding("IsSingleItem"),
					Value = "True"
				};
				singleItemTrigger.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.TailTruncation });
				singleItemTrigger.Setters.Add(new Setter { Property = Label.MaxLinesProperty, Value = 1 });

				var style = new Style(typeof(ExtendedLabel));
				style.Triggers.Add(singleItemTrigger);
				style.Setters.Add(new Setter { Property = Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap });
				return style;
			}

			/// <summary>
			/// Bindings are added in argument order, which is the order the converter receives the
			/// values for the text under textKey.
			/// </summary>
			private MultiBinding CreateFormattedText(string textKey, params BindingBase[] bindings)
			{
				var multiBinding = new MultiBinding
				{
					Converter = (IMultiValueConverter)GetResource("TextToBoldFormattedString"),
					ConverterParameter = textKey
				};
				foreach (var binding in bindings)
				{
					multiBinding.Bindings.Add(binding);
				}
				return multiBinding;
			}

			private Binding CreateBinding(string path, string converterKey, object converterParameter = null)
			{
				// The converter is looked up now, not when the binding runs, so an unknown
				// converterKey throws while LoadDataTemplate is still building the view.
				return new Binding(path, converter: (IValueConverter)GetResource(converterKey), converterParameter: converterParameter);
			}

			private object GetResource(string key)
			{
				// Parents are checked in order, each first as a ResourceDictionary and then
				// through a VisualElement's Resources, and the first match is returned; only after
				// that is the application searched.
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryValue))
						{
							return dictionaryValue;
						}
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementValue))
						{
							return elementValue;
						}
					}
				}
				// Without a current application or a matching key, the search ends in
				// KeyNotFoundException rather than returning null.
				if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var applicationValue))
				{
					return applicationValue;
				}
				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}
	}
}
