/*
 * Shows the outstanding items for the current ClaimContext and lets the user act on each one
 * through two commands that pick action 0 or 1. Items come either from a ClaimDetail navigation
 * parameter or from a GetClaimDetail call. Date-field items are answered in place by sending a
 * message. One- and two-action items put their task fields into ClaimContext and navigate to the
 * action's link key. OutstandingItemSubmittedEvent, published after a sent message and also
 * received by this instance, marks the list for reload on a later back navigation. Destroy
 * releases that subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class OutstandingItemsPageViewModel : PageViewModelBase, IDestructible
    {
        private readonly IAppDataService dataService;
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Kept so that Destroy removes exactly this subscription.
        /// </summary>
        private readonly SubscriptionToken outstandingItemSubmittedEventToken;

        /// <summary>
        /// The two commands differ only in the action index passed, 0 or 1, so a cell's first and
        /// second buttons can bind to separate commands.
        /// </summary>
        private readonly DelegateCommand<OutstandingClaimInformationItem> action1Command;
        private readonly DelegateCommand<OutstandingClaimInformationItem> action2Command;

        private string messageText;

        /// <summary>
        /// Set by the submitted event. It forces a reload on back navigation, which would otherwise
        /// keep the current list, and is cleared once that reload has run.
        /// </summary>
        private bool refreshOnNextNavigatingTo;

        public OutstandingItemsPageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, IAppDataService dataService, IEventAggregator eventAggregator)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.eventAggregator = eventAggregator;

            this.action1Command = new DelegateCommand<OutstandingClaimInformationItem>(async (OutstandingClaimInformationItem i) => await this.OnActionSelected(i, 0));
            this.action2Command = new DelegateCommand<OutstandingClaimInformationItem>(async (OutstandingClaimInformationItem i) => await this.OnActionSelected(i, 1));

            this.outstandingItemSubmittedEventToken = this.eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Subscribe(this.OnOutstandingItemSubmitted);
        }

        /// <summary>
        /// A plain List raises no change events, so code that changes it assigns a list and then
        /// calls OnOutstandingItemsChanged.
        /// </summary>
        public List<OutstandingClaimInformationItem> OutstandingItems { get; private set; } = new List<OutstandingClaimInformationItem>();

        public DelegateCommand<OutstandingClaimInformationItem> Action1Command => this.action1Command;

        public DelegateCommand<OutstandingClaimInformationItem> Action2Command => this.action2Command;

        public string MessageText
        {
            get => this.messageText;
            private set => this.SetProperty(ref this.messageText, value);
        }

        public void Destroy()
        {
            this.eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Unsubscribe(this.outstandingItemSubmittedEventToken);
        }

        public override void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Clears the task fields that OnActionSelected writes before navigating away, so the
            // shared context no longer names a task once this page is shown again.
            if (this.ClaimContext != null)
            {
                this.ClaimContext.TaskIdentifier = null;
                this.ClaimContext.TaskTitleText = null;
                this.ClaimContext.TaskTypeID = null;
            }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            // Nothing can be loaded without a claim, so the user is alerted and the navigation
            // stack is cleared.
            if (this.ClaimContext == null)
            {
                await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await this.NavigateSafeAsync(clearNavigationStack: true);
                return;
            }

            if (parameters.TryGet(NavParameters.ClaimDetail, out ClaimDetail claimDetail))
            {
                // Reset first because MapClaimDetail appends rather than replaces. No service call
                // is made in this branch.
                this.OutstandingItems = new List<OutstandingClaimInformationItem>();

                this.MapClaimDetail(claimDetail);

                this.OnOutstandingItemsChanged();
            }
            else if (!parameters.IsBackNavigation() || this.refreshOnNextNavigatingTo)
            {
                await this.GetOutstandingItems();

                // Cleared even when the load failed, because GetOutstandingItems reports failure
                // with a dialog instead of throwing.
                this.refreshOnNextNavigatingTo = false;
            }
        }

        private async Task GetOutstandingItems()
        {
            this.IsBusy = true;

            HttpResponse<ClaimDetailResponse> response = await this.dataService.GetClaimDetail(this.ClaimContext, "CALVOVO_CUSTOMER_EE");

            // The busy state covers only the request and is cleared before any error dialog.
            this.IsBusy = false;

            // Reset before mapping, so a failed request leaves an empty list and the no-items
            // message.
            this.OutstandingItems = new List<OutstandingClaimInformationItem>();

            if (response.ConvertToDerivedResponseCode().Equals("Success"))
            {
                this.MapClaimDetail(response.Content?.ClaimDetail);
            }
            else
            {
                await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
            }

            this.OnOutstandingItemsChanged();

            return;
        }

        /// <summary>
        /// Appends to OutstandingItems, so callers must reset the list first. A null detail or a
        /// null item list adds nothing, and the no-items message is then set if the list is still
        /// empty.
        /// </summary>
        private void MapClaimDetail(ClaimDetail claimDetail)
        {
            // Add the outstanding items.
            if ((claimDetail?.OutstandingItems) != null)
            {
                this.OutstandingItems.AddRange(claimDetail.OutstandingItems);
            }

            // Add a message if no items are displayed.
            if (!this.OutstandingItems.Any())
            {
                this.MessageText = AppResources.TodoItems_Label_NoItems;
            }
        }

        private async Task OnActionSelected(OutstandingClaimInformationItem selectedItem, int actionIndex)
        {
            // A null item or null Actions makes the comparison false, so nothing happens. For
            // example, pressing Action2 (index 1) on an item with one action gives 1 > 1, which is
            // false, and the press is ignored. Cell types outside the switch are also ignored.
            if (actionIndex >= 0 && selectedItem?.Actions?.Count > actionIndex)
            {
                switch (selectedItem.CellType)
                {
                    case OutstandingItemTypeCell.DateFieldCell:
                        await this.SendMessage(selectedItem, actionIndex);
                        break;
                    case OutstandingItemTypeCell.OneActionCell:
                    case OutstandingItemTypeCell.TwoActionCell:
                        {
                            string viewName = selectedItem.Actions[actionIndex].LinkNavigationKey;
                            // A blank link key does nothing and leaves ClaimContext unchanged.
                            if (!string.IsNullOrWhiteSpace(viewName))
                            {
                                // Written before tracking and navigating, so the analytics event
                                // carries the task fields. They stay in ClaimContext until
                                // OnNavigatedTo clears them.
                                this.ClaimContext.TaskIdentifier = selectedItem.TaskIdentifier;
                                this.ClaimContext.TaskTitleText = selectedItem.TaskTitleText;
                                this.ClaimContext.TaskTypeID = selectedItem.TaskTypeID;

                                this.AnalyticsService.TrackEvent("outstanding_action_selected", this.ClaimContext);

                                await this.NavigateSafeAsync(viewName);
                            }

                            break;
                        }
                }
            }
        }

        private void OnOutstandingItemSubmitted()
        {
            this.refreshOnNextNavigatingTo = true;
        }

        private async Task SendMessage(OutstandingClaimInformationItem selectedItem, int actionIndex)
        {
            // The action index has already been range-checked by OnActionSelected.
            if ((selectedItem == null) || (this.ClaimContext?.ClaimId == null))
            {
                await this.ShowSendMessageErrorDialog();
                return;
            }

            SendMessage message = new SendMessage
            {
                TaskIdentifier = selectedItem.TaskIdentifier,
                TaskTypeID = selectedItem.TaskTypeID,
            };
            // The body is the task title and the input text joined by a colon and space. For
            // example, "Start date" and "Monday" give "Start date: Monday".
            message.MessageBody.Value = string.Format("{0}: {1}", selectedItem.TaskTitleText, selectedItem.Actions[actionIndex].InputText);

            this.IsBusy = true;

            HttpResponse<string> response = await this.dataService.SendMessage(this.ClaimContext, message);

            if (response.ConvertToDerivedResponseCode().Equals("Success"))
            {
                // IsBusy is cleared in each branch before any dialog is shown.
                this.IsBusy = false;

                // This instance is subscribed too, so publishing also sets its own refresh flag.
                this.eventAggregator.GetEvent<OutstandingItemSubmittedEvent>().Publish();

                await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericInformationSentSuccess, AppResources.Dialog_Message_GenericInformationSentSuccess, AppResources.Text_Ok);

                // The item is removed, then the list is copied into a new instance before the
                // change is raised, so the property holds a new list.
                this.OutstandingItems.Remove(selectedItem);
                this.OutstandingItems = new List<OutstandingClaimInformationItem>(this.OutstandingItems);
                this.OnOutstandingItemsChanged();
            }
            else
            {
                this.IsBusy = false;

                await this.ShowSendMessageErrorDialog();
            }
        }

        private void OnOutstandingItemsChanged()
        {
            this.RaisePropertyChanged(nameof(this.OutstandingItems));

            // Repeats the empty check so that removing the last item also shows the no-items
            // message.
            if (!this.OutstandingItems.Any())
            {
                this.MessageText = AppResources.TodoItems_Label_NoItems;
            }
        }

        private async Task ShowSendMessageErrorDialog()
        {
            await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
        }

        public static class NavParameters
        {
            /// <summary>
            /// Key for handing a ClaimDetail to this page so it skips its own request.
            /// </summary>
            public const string ClaimDetail = "ClaimDetail";
        }
    }
}
