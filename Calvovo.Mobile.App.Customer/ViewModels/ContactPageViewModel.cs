/*
 * Drives the contact screen, where the user can phone the support line or send a message. The
 * constructor reads the phone number from environment configuration and builds the call command
 * and its button label. It also looks up the navigation item for the message page. OnNavigatingTo
 * checks login state to pick the send button's label and whether the page can be closed. At tap
 * time, SendMessage checks login again: a signed-in user goes to the message page, and anyone else
 * gets an email through the device.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Utilities;


namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ContactPageViewModel : PageViewModelBaseNav
    {
        private readonly string callButtonText;
        private readonly DelegateCommand callCommand;
        private readonly IDeviceService deviceService;
        private readonly DelegateCommand sendAMessageCommand;
        private readonly IEnvironmentConfiguration environmentConfiguration;
        private readonly IAppDataService appDataService;
        private bool canClose;
        private NavigationItem sendAMessageItem;
        private string sendButtonText;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "We are not overriding SetProperty")]
        public ContactPageViewModel(
            IEnvironmentConfiguration environmentConfiguration,
            IAnalyticsService analyticsService,
            IPageDialogService dialogService,
            INavigationService navigationService,
            IDeviceCapabilityService deviceCapabilityService,
            IDeviceService deviceService,
            IAppDataService appDataService)
            : base(analyticsService, dialogService, navigationService, environmentConfiguration)
        {
            this.deviceService = deviceService;
            this.environmentConfiguration = environmentConfiguration;
            this.appDataService = appDataService;
            // Capability is read once here, and the lambda below captures the result. The call
            // command's enabled state therefore never changes for the life of this view model.
            bool canMakeCalls = deviceCapabilityService.CanMakePhoneCalls();

            this.callCommand = new DelegateCommand(this.Call, () => canMakeCalls);
            this.sendAMessageCommand = new DelegateCommand(async () => await SendMessage());

            string phoneNumber = DataHelper.FormatPhoneNumber(this.environmentConfiguration["ContactTelephone"]);
            // Devices that can dial get a plain call label. Others get the label followed by the
            // formatted number on a second line, so the user can dial it by hand.
            this.callButtonText = canMakeCalls ? AppResources.Contact_Button_Call_Calvovo_Rep : $"{AppResources.Contact_Button_Call}\n{phoneNumber}";

            // Taken from the app's navigation list by key. Its CardDescription becomes the
            // signed-in send label, and the item is the target of NavigateToItem.
            this.sendAMessageItem = AppNavigationConfiguration.List.Find(obj => obj.NavigationKey.Equals("SendAMessagePage"));
        }

        public string CallButtonText
        {
            get { return this.callButtonText; }
        }

        public string SendButtonText
        {
            get { return this.sendButtonText; }
            set { this.SetProperty(ref this.sendButtonText, value); }
        }

        public DelegateCommand CallCommand
        {
            get { return this.callCommand; }
        }

        public bool CanClose
        {
            get { return this.canClose; }
            set { this.SetProperty(ref this.canClose, value); }
        }

        public DelegateCommand SendAMessageCommand
        {
            get { return this.sendAMessageCommand; }
        }

        public NavigationItem SendAMessageItem
        {
            get { return this.sendAMessageItem; }
        }

        /// <summary>
        /// The method is async void, so navigation goes on before the login check finishes. IsBusy
        /// covers the gap until the labels are set.
        /// </summary>
        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            IsBusy = true;
            bool isLoggedIn = await this.appDataService.IsLoggedIn();

            if (!isLoggedIn)
            {
                this.SendButtonText = AppResources.Contact_Button_Email_Calvovo;
                // Signed-out users get the email label and a closable page. CanClose is only ever
                // set to true in this method, never reset to false.
                this.CanClose = true;
            }
            else
            {
                this.SendButtonText = this.sendAMessageItem.CardDescription;
            }

            // Opening from the quick links page also makes the page closable, whatever the login
            // state.
            if (parameters.TryGetValue("NavigationSource", out string navigationSource) &&
                navigationSource == "QuickLinksPage")
            {
                this.CanClose = true;
            }

            IsBusy = false;
        }

        private void Call()
        {
            // The call attempt is logged before it is made, so a failed attempt is still counted.
            this.AnalyticsService.TrackEvent("contact", Tuple.Create("type", "call"));

            string phoneNumber = this.environmentConfiguration["ContactTelephone"];

            // If TryAndTrack returns false, the user gets an alert that shows the formatted number
            // instead.
            if (!this.AnalyticsService.TryAndTrack(() =>
                    this.deviceService.Call(phoneNumber)))
            {
                string message = DataHelper.FormatPhoneNumber(phoneNumber);

                this.DialogService.DisplayAlertAsync(AppResources.Text_Alert_Title, $"{AppResources.Contact_Alert_Call} {message}", AppResources.Text_Ok);
            }
        }

        private void Email()
        {
            this.AnalyticsService.TrackEvent("contact", Tuple.Create("type", "email"));

            string emailAddress = this.environmentConfiguration["ContactEmail"];

            if (!this.AnalyticsService.TryAndTrack(() =>
                    this.deviceService.Email(emailAddress)))
            {
                this.DialogService.DisplayAlertAsync(AppResources.Text_Alert_Title, $"{AppResources.Contact_Alert_Email} {emailAddress}", AppResources.Text_Ok);
            }
        }

        private async Task SendMessage()
        {
            // Login is checked again at tap time, not taken from OnNavigatingTo, so the action
            // follows the current state even if the button label is out of date.
            bool isLoggedIn = await this.appDataService.IsLoggedIn();

            if (isLoggedIn)
            {
                await NavigateToItem(this.SendAMessageItem);
            }
            else
            {
                this.Email();
            }
        }
    }
}
