/*
 * Shows a maintenance outage notice that either informs the user or blocks the app, depending on
 * whether the outage window is active. Outage data comes from the OutageObject navigation
 * parameter or from the remote config service's OutageUpdated event. Both paths go through
 * UpdateOutageInfo, which sets CanDismiss, title, message and display dates. The event is
 * subscribed in the constructor and unsubscribed in Destroy. CanNavigate uses CanDismiss to decide
 * whether the user may leave, and it records a dismissal in the background.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Models;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class OutagePageViewModel : PageViewModelBase, IConfirmNavigation, IDestructible
    {
        private readonly IAppRemoteConfigService appRemoteConfigService;
        private bool canDismiss;
        private string beginDateFormatted = string.Empty;
        private string endDateFormatted = string.Empty;
        private string message = string.Empty;
        private string title = string.Empty;
        private Outage outage;

        public OutagePageViewModel(
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IAppRemoteConfigService appRemoteConfigService) : base(analyticsService, dialogService, navigationService)
        {
            this.appRemoteConfigService = appRemoteConfigService;

            // The subscription lets an open page pick up changed outage data at once. It is
            // removed in Destroy to release the service's reference to this view model.
            this.appRemoteConfigService.OutageUpdated += OnOutageUpdated;
        }

        public string BeginDateFormatted
        {
            get { return this.beginDateFormatted; }
            set { this.SetProperty(ref this.beginDateFormatted, value); }
        }

        public bool CanDismiss
        {
            get { return this.canDismiss; }
            set { this.SetProperty(ref this.canDismiss, value); }
        }

        public string EndDateFormatted
        {
            get { return this.endDateFormatted; }
            set { this.SetProperty(ref this.endDateFormatted, value); }
        }

        public string Message
        {
            get { return this.message; }
            set { this.SetProperty(ref this.message, value); }
        }

        public string Title
        {
            get { return this.title; }
            set { this.SetProperty(ref this.title, value); }
        }

        public bool CanNavigate(NavigationParameters parameters)
        {
            //Okay, could await here but not going to.
            //the current implementation works even if they tap back. it would have to wait on storage which is silly.
            Task.Run(SetOutageDismissed);

            // While an outage is active, CanDismiss is false, so this returns false and the user
            // cannot leave the page.
            return CanDismiss;
        }

        public void Destroy()
        {
            if (this.appRemoteConfigService != null)
            {
                this.appRemoteConfigService.OutageUpdated -= OnOutageUpdated;
            }
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (parameters.TryGet(NavParameters.OutageObject, out Outage outage))
            {
                UpdateOutageInfo(outage);
            }

            // The dismiss state logged here is the one after any outage from the parameters has
            // been applied.
            AnalyticsService.TrackEvent("navigate", Tuple.Create("new_key", "OutagePage"), Tuple.Create("can_dismiss", this.CanDismiss.ToString()));
        }

        private void OnOutageUpdated(object sender, OutageEventArgs args)
        {
            if (args?.Outage != null)
            {
                UpdateOutageInfo(args.Outage);
            }
        }

        private void UpdateOutageInfo(Outage o)
        {
            var timeNow = DateTime.Now.ToUniversalTime();
            this.outage = o;

            // The outage can be dismissed outside its window and blocks inside it. For example,
            // with begin at 10:00 and end at 12:00 UTC, a current time of 11:00 blocks, and 09:00
            // or 13:00 allows dismissing. The edges count as inside, since both tests are strict.
            if (this.outage.BeginDateTime > timeNow || this.outage.EndDateTime < timeNow)
            {
                //Main Frame Navigation
                this.CanDismiss = true;
            }
            else
            {
                //Blocked Navigation
                this.CanDismiss = false;
            }

            //Outage information will always return messages in English (U.S.A)
            string alertMessage = this.outage.Messages.Find(m => m.Language == "en-US").Alert;
            string blockedMessage = this.outage.Messages.Find(m => m.Language == "en-US").Blocked;

            // Both messages can hold these placeholder tokens. Each is replaced with the general
            // date/time ("G") text of the stored value, before any local conversion.
            Dictionary<string, string> alertValues = new Dictionary<string, string>()
            {
                { "{{beginDateTime}}", this.outage.BeginDateTime.ToString("G") },
                { "{{endDateTime}}", this.outage.EndDateTime.ToString("G") }
            };

            foreach (var kv in alertValues)
            {
                alertMessage = alertMessage.Replace(kv.Key, kv.Value);
                blockedMessage = blockedMessage.Replace(kv.Key, kv.Value);
            }

            if (this.CanDismiss)
            {
                this.Title = AppResources.Outage_Label_AlertTitle;
                this.Message = alertMessage;
            }
            else
            {
                this.Title = AppResources.Outage_Label_BlockedTitle;
                this.Message = blockedMessage;
            }

            // The separately bound date fields use local time, unlike the comparison above, which
            // is against UTC now.
            DateTime localTimeBeginDate = this.outage.BeginDateTime.ToLocalTime();
            DateTime localTimeEndDate = this.outage.EndDateTime.ToLocalTime();

            this.BeginDateFormatted = localTimeBeginDate.ToString("MMMM d, yyyy 'at' h:mm tt");
            this.EndDateFormatted = localTimeEndDate.ToString("MMMM d, yyyy 'at' h:mm tt");
        }

        private async Task SetOutageDismissed()
        {
            // Only a dismissable outage is marked, so leaving during a blocked window records
            // nothing. The dismissal is stamped with local time, then reported and saved to the
            // cache.
            if (this.CanDismiss)
            {
                this.outage.Dismissed = DateTime.Now;
                this.appRemoteConfigService.OutageNotificationDismissed();
                await this.appRemoteConfigService.SetDismissedInCacheAsync(this.outage);
            }
        }

        public static class NavParameters
        {
            public const string OutageObject = "OutageObject";
        }
    }
}
