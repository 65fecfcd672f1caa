/*
 * Fills in the views of a XAML resource-dictionary template from a bound
 * ProcedureStepAnsweredActivityItem. Whenever a view's binding context changes, the handler picks
 * an icon or initials, shows the time and applies the lock state. It then either sets up the
 * single-item attention views and stops, or fades the comment grids by step action type and
 * decides whether the three-dot menu appears. Tapping the three-dot control looks up the item's
 * subject and navigates to its step context menu.
 */
using Lantedor.Mobile.MissionControl.Enums;
using Lantedor.Mobile.MissionControl.Infrastructure;
using Lantedor.Mobile.MissionControl.Infrastructure.Services;
using Lantedor.Mobile.MissionControl.Interfaces.V1.Service;
using Lantedor.Mobile.MissionControl.Interfaces.V1.State;
using Lantedor.Mobile.MissionControl.Models;
using Lantedor.Mobile.MissionControl.Pages;
using Lantedor.Mobile.MissionControl.Pages.ViewModels;
using Lantedor.Mobile.MissionControl.Service;
using Lantedor.Mobile.MissionControl.State;
using Lantedor.Mobile.MissionControl.Ui;
using Lantedor.Mobile.Windows.Controls;

using ActivityDto = Lantedor.Mobile.MissionControl.Interfaces.V1.Service.ActivityDto;

namespace Lantedor.Mobile.MissionControl.DataTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProcedureStepAnsweredTemplate : ResourceDictionary
    {
        private void OnBindingContextChanged(object? sender, EventArgs e)
        {
            // Any other binding context, including null, leaves every view as it was.
            if ((sender as BindableObject)?.BindingContext is not ProcedureStepAnsweredActivityItem item)
            {
                return;
            }

            this.PaddingGrid.Padding = item.Padding;
            var isWarningActivity = Constants.ActivityWarningTypes.Contains(item.ActionType);
            var isIncidentReport = item.ActionType == ActivityActionType.PFCompanionAlarmCommentUpdate;
            var isDispatchRequest = item.ActionType == ActivityActionType.PFCompanionAlarmDispatchRequest;
            var isProcedureStep = item.ActionType == ActivityActionType.PFCompanionProcedureStepCode;
            this.CommentsGrid.IsVisible = isProcedureStep;
            this.SingleCommentsGrid.IsVisible = item.IsSingleItem && isProcedureStep;

            // The icon is looked up by the action type's enum name; if no image is found, the item
            // name's initials are shown instead, and the label stays hidden when the initials are
            // null or empty.
            if (IconResourceManager.TryLoadImageSource(item.ActionType.ToString(), out var imageSource))
            {
                this.LeftActivityProfileIcon.Source = imageSource;
                this.LeftActivityProfileIcon.IsVisible = true;
                this.InitialsLabel.IsVisible = false;
            }
            else
            {
                var initials = item.Name?.GetUserInitials();
                this.InitialsLabel.Text = initials;
                this.InitialsLabel.IsVisible = !string.IsNullOrEmpty(initials);
                this.LeftActivityProfileIcon.IsVisible = false;
            }

            this.CommentsGridTime.Text = item.ActivityTime.ToLocalTimeDisplay(StatusDisplayFormat.TimeOnly);
            this.TimeLabel.Text = item.ActivityTime.ToLocalTimeDisplay(StatusDisplayFormat.TimeOnly);
            var isLocked = item.IsLocked;
            this.LockedInfoTooltip.IsVisible = isLocked;
            if (isLocked)
            {
                // Locking only ever hides the menu here; it is never made visible on the
                // single-item path, because that path returns before the visibility check at the
                // end.
                this.ThreeDot.IsVisible = false;
            }

            this.LockIcon.IsVisible = isLocked && item.Step.Action.Type == ProcedureStepActionType.Code;

            if (item.IsSingleItem)
            {
                // Warning, comment-update and dispatch-request activities swap the right profile
                // icon for the attention view, and warnings also hide the left icon and initials
                // set above.
                this.AttentionView.IsVisible = isWarningActivity;
                this.RightActivityProfileIcon.IsVisible = !isWarningActivity && !isIncidentReport && !isDispatchRequest;
                this.RightAttentionView.IsVisible = isWarningActivity || isIncidentReport || isDispatchRequest;
                if (isWarningActivity)
                {
                    this.LeftActivityProfileIcon.IsVisible = false;
                    this.InitialsLabel.IsVisible = false;
                }

                return;
            }

            var isState = item.Step.Action.Type == ProcedureStepActionType.State;
            var isCode = item.Step.Action.Type == ProcedureStepActionType.Code;
            var transparentOpacity = 1;
            var opaqueOpacity = 0;
            // Grids are faded with Opacity rather than IsVisible, and InputTransparent stops taps
            // reaching the faded one. A State step shows SingleCommentsGrid, a Code step shows
            // CommentsGrid, and any other type leaves both at 0.
            this.SingleCommentsGrid.Opacity = isState ? transparentOpacity : opaqueOpacity;
            this.SingleCommentsGrid.InputTransparent = !isState;
            this.CommentsGrid.InputTransparent = !isCode;
            this.CommentsGrid.Opacity = isCode ? transparentOpacity : opaqueOpacity;
            // For example, an unlocked Code step with an AllowedTransitionCount of 0 still hides
            // the menu.
            this.ThreeDot.IsVisible = !isLocked && isCode && item.AllowedTransitionCount > 0;
        }

        public ProcedureStepAnsweredTemplate()
        {
            // Builds the views declared in XAML; the named fields used above are null until this
            // runs.
            this.InitializeComponent();
        }

        #region Commands

        private void OnCommentsThreeDotTapped(object sender, EventArgs args)
        {
            if (this.ThreeDot.BindingContext is ProcedureStepAnsweredActivityItem activityItem)
            {
                // If the subject is not found in application state, the tap does nothing.
                var subject = ApplicationState.Instance.SubjectsState.GetSubject(activityItem.SubjectId);
                if (subject is not null)
                {
                    // The navigation key is the cluster key, the separator and the subject's GUID
                    // joined in that order.
                    MissionControlApplicationContext.Navigation.GoTo<ProcedureStepContextMenu>(
                        $"{Constants.SubjectClusterKey}{Constants.KeyValueSeperator}{subject.SubjectGuid}");
                }
            }
        }

        #endregion
    }
}
