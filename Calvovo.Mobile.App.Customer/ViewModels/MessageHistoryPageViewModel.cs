/*
 * Shows the messages sent for the current claim, newest first. LoadMessagesAsync fetches them with
 * the claim context, sorts them, converts their send dates to local time and sets their Ids by
 * position. It runs on every navigation to the page, back navigation included, and both commands
 * run the same load again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class MessageHistoryPageViewModel : PageViewModelBase
    {
        private readonly DelegateCommand loadMessagesCommand;

        private readonly DelegateCommand refreshCommand;

        private readonly IAppDataService dataService;

        private List<SentMessage> messages;

        public MessageHistoryPageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, IAppDataService dataService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.messages = new List<SentMessage>();
            this.loadMessagesCommand = new DelegateCommand(async () =>
            {
                await this.LoadMessagesAsync();
            }); ;
            this.refreshCommand = new DelegateCommand(async () =>
            {
                await this.LoadMessagesAsync();
            });
        }

        /// <summary>
        /// Computed from Messages with no field of its own, so LoadMessagesAsync raises its change
        /// by hand.
        /// </summary>
        public bool HasMessages
        {
            get
            {
                return this.Messages.Count > 0;
            }
        }

        public List<SentMessage> Messages
        {
            get
            {
                return this.messages;
            }

            set
            {
                this.SetProperty(ref this.messages, value, nameof(this.Messages));
            }
        }

        public DelegateCommand LoadMessagesCommand
        {
            get
            {
                return this.loadMessagesCommand;
            }
        }

        public DelegateCommand RefreshCommand
        {
            get
            {
                return this.refreshCommand;
            }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            await this.LoadMessagesAsync();
        }

        private async Task LoadMessagesAsync()
        {
            this.IsBusy = true;
            var result = await this.dataService.GetMessages(this.ClaimContext);
            IsBusy = false;

            if (result.ConvertToDerivedResponseCode() == "Success")
            {
                // OrderBy sorts ascending and Reverse flips the result, so send dates 1, 3, 2 come
                // out as 3, 2, 1, and messages with equal dates end up in the reverse of their
                // received order.
                this.Messages = result.Content.OrderBy(m => m.MessageSendDate).Reverse().ToList(); // Initial ordering.
                // Each message object is changed in place: its send date goes through ToLocalTime
                // and its Id becomes its position, so the newest message gets "0".
                this.Messages = this.Messages.Select((m, index) =>
                {
                    m.MessageSendDate = m.MessageSendDate.ToLocalTime();
                    m.Id = index.ToString();
                    return m;
                })
                .ToList();
                this.RaisePropertyChanged(nameof(this.Messages));
                this.RaisePropertyChanged(nameof(this.HasMessages));
            }
            else
            {
                // A failed load shows a generic error and leaves the page, whether it came from
                // navigation or from either command.
                await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await this.NavigateSafeAsync();
            }
        }
    }
}
