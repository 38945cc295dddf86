/*
 * Shows the screen that offers biometric login, as either a fingerprint or a face variant, with an
 * on/off switch. The switch state lives in simple storage under "EnableFingerprintLogin". It is
 * read once in the constructor and written back whenever the bound property changes.
 * OnNavigatingTo picks icon and text from the navigation parameters and records whether
 * interrupters should be checked on exit. FinishCommand records that the user was asked, navigates
 * back, and then may publish CheckForInterruptersEvent.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Microsoft.AppCenter.Analytics;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;


namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class LocalAuthenticationPageViewModel : PageViewModelBase, INavigatedAware
    {
        private readonly DelegateCommand finishCommand;
        private readonly IEventAggregator eventAggregator;
        private readonly ISimpleStorage simpleStorage;

        private bool checkForInterruptersOnExit;
        private string iconFilename;
        private bool localAuthenticationEnabled;
        private string message;
        private string title;
        private string switchTitle;

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "We are not overriding SetProperty")]
        public LocalAuthenticationPageViewModel(IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService,
            ISimpleStorage simpleStorage, IEventAggregator eventAggregator)
            : base(analyticsService, dialogService, navigationService)
        {
            this.eventAggregator = eventAggregator;
            this.simpleStorage = simpleStorage;

            this.finishCommand = new DelegateCommand(async () =>
            {
                // The current switch value goes to analytics as a user property at the moment the
                // user finishes.
                this.AnalyticsService.SetUserProperty("touch_enabled", localAuthenticationEnabled.ToString());
                // This flag is written on finish whatever the switch value, so it records that the
                // question was shown, not which answer was chosen.
                await this.simpleStorage.SetValueAsync("AskedToEnableTouchLogin", bool.TrueString);
                NavigateBackCommand.Execute();

                // The event is published after navigating back, and only if the caller asked for
                // it through the CheckForInterruptersOnExit parameter.
                if (this.checkForInterruptersOnExit)
                {
                    this.eventAggregator.GetEvent<CheckForInterruptersEvent>().Publish();
                }
            });

            this.message = string.Empty;
            // A missing value is treated as "False". The check is an exact, case-sensitive match
            // on "True", so a stored "true" would read as disabled. bool.ToString writes "True" or
            // "False", which round-trips.
            var isEnabledString = this.simpleStorage.GetValue("EnableFingerprintLogin") ?? bool.FalseString;
            this.localAuthenticationEnabled = isEnabledString.Equals(bool.TrueString);
        }

        public DelegateCommand FinishCommand
        {
            get { return this.finishCommand; }
        }

        public string IconFilename
        {
            get { return this.iconFilename; }
            set { this.SetProperty(ref this.iconFilename, value); }
        }

        public bool LocalAuthenticationEnabled
        {
            get { return this.localAuthenticationEnabled; }
            set
            {
                // SetProperty runs the callback only when the value actually changes, so storage
                // is written only on a real toggle.
                this.SetProperty(ref this.localAuthenticationEnabled, value, () =>
                {
                    this.simpleStorage.SetValueAsync("EnableFingerprintLogin", value.ToString());
                });
            }
        }

        public string Message
        {
            get { return this.message; }
            set { this.SetProperty(ref this.message, value); }
        }

        public string SwitchTitle
        {
            get { return this.switchTitle; }
            set { this.SetProperty(ref this.switchTitle, value); }
        }

        public string Title
        {
            get { return this.title; }
            set { this.SetProperty(ref this.title, value); }
        }

        public static class NavParameters
        {
            public const string CheckForInterruptersOnExit = "CheckForInterruptersOnExit";
            public const string TouchLogin = "TouchLogin";
            public const string FaceLogin = "FaceLogin";
        }

        public override void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            IsBusy = true;

            // On back navigation the labels and the exit flag keep their earlier values.
            if (!parameters.IsBackNavigation())
            {
                // Only the presence of the FaceLogin key matters here, not its value. Without it,
                // the touch variant is shown.
                if (parameters.ContainsKey(NavParameters.FaceLogin))
                {
                    //Handling Face ID Login
                    this.IconFilename = "faceLoginCircle.png";
                    this.Message = AppResources.LocalAuthentication_Label_FaceLogin_Message;
                    this.SwitchTitle = AppResources.LocalAuthentication_Label_FaceLogin_Switch;
                    this.Title = AppResources.LocalAuthentication_Label_FaceLogin_Title;
                }
                else
                {
                    //Default to Touch ID Login
                    this.IconFilename = "touchLoginCircle.png";
                    this.Message = AppResources.LocalAuthentication_Label_TouchLogin_Message;
                    this.SwitchTitle = AppResources.LocalAuthentication_Label_TouchLogin_Switch;
                    this.Title = AppResources.LocalAuthentication_Label_TouchLogin_Title;
                }

                // The stored flag changes only when the parameter is present with a bool value.
                // Otherwise the earlier value stays.
                if (parameters.TryGet<bool>(NavParameters.CheckForInterruptersOnExit, out bool checkForInterruptersValue))
                {
                    this.checkForInterruptersOnExit = checkForInterruptersValue;
                }
            }

            IsBusy = false;
        }
    }
}
