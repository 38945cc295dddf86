/*
 * Lets the user choose one claim context from a list fetched through the data service, then
 * navigates on with that choice stored in the base ClaimContext property. OnNavigatingTo starts
 * LoadClaimContextListAsync and keeps its task. OnNavigatedTo awaits that task and, when exactly
 * one context survives the filter, selects it and submits without user input. Navigation
 * parameters can supply a replacement action description, a predicate over ClaimListItem, and a
 * context id that SubmitAsync forwards. The view works with descriptions, and the
 * SelectedClaimContextDescription setter maps a chosen description back to its ClaimContext.
 */
using Newtonsoft.Json;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Constants;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class ClaimContextPageViewModel : PageViewModelBase
    {
        /// <summary>
        /// Keys read from incoming navigation parameters in LoadClaimContextListAsync; ContextId is
        /// also written to the outgoing parameters in SubmitAsync.
        /// </summary>
        public static class NavParameters
        {
            public const string ActionDescription = "ActionDescription";
            public const string ContextId = "ContextId";
            public const string ListPredicate = "ListPredicate";
        }

        #region Fields

        private readonly IAppDataService dataService;

        private readonly IDeviceCapabilityService deviceCapabilityService;

        private readonly IDeviceService deviceService;

        private readonly IEnvironmentConfiguration environmentConfiguration;

        private readonly DelegateCommand callCalvovoCommand;

        private readonly DelegateCommand submitCommand;

        private string actionDescription;

        /// <summary>
        /// Starts empty and is replaced, never appended to, on each successful load, so a failed
        /// first load leaves Count at zero and OnNavigatedTo does not auto-submit.
        /// </summary>
        private List<ClaimContext> claimContextList;

        // The list loads while the page is pushed; OnNavigatedTo waits for it before it decides.
        private Task claimContextListLoad = Task.CompletedTask;

        private string contextId;

        private ClaimContext selectedClaimContext;

        #endregion

        #region Constructors

        public ClaimContextPageViewModel(IEnvironmentConfiguration environmentConfiguration, IAnalyticsService analyticsService, IPageDialogService dialogService, INavigationService navigationService, IAppDataService dataService,
            IDeviceCapabilityService deviceCapabilityService, IDeviceService deviceService) : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            this.deviceCapabilityService = deviceCapabilityService;
            this.deviceService = deviceService;

            this.environmentConfiguration = environmentConfiguration;

            this.actionDescription = AppResources.ClaimContext_Label_DefaultActionDescription;
            this.claimContextList = new List<ClaimContext>();

            // The call command can execute only where the device reports it can make phone calls.
            callCalvovoCommand = new DelegateCommand(() => CallCalvovo(), () => this.deviceCapabilityService.CanMakePhoneCalls());

            // Submit is enabled while a context is selected; ObservesProperty re-queries CanSubmit
            // whenever a HasClaimContext change is raised, which the
            // SelectedClaimContextDescription setter does after each pick.
            submitCommand = new DelegateCommand(() => this.SubmitAsync(), this.CanSubmit)
                            .ObservesProperty(() => this.HasClaimContext);
        }

        #endregion

        #region Properties

        public string ActionDescription
        {
            get
            {
                return actionDescription;
            }
            set
            {
                SetProperty(ref actionDescription, value);
            }
        }

        public DelegateCommand CallCalvovoCommand
        {
            get
            {
                return callCalvovoCommand;
            }
        }

        /// <summary>
        /// Built fresh on every get, in the same order as ClaimContextList, so the description the
        /// view picks can be mapped back by SelectedClaimContextDescription.
        /// </summary>
        public List<string> ClaimContextListDescriptions
        {
            get
            {
                return ClaimContextList?.Select((c) => c.Description).ToList() ?? new List<string>();
            }
        }

        public IReadOnlyList<ClaimContext> ClaimContextList
        {
            get
            {
                return claimContextList;
            }
        }

        public bool HasClaims
        {
            get
            {
                return claimContextList.Count > 0;
            }
        }

        public ClaimContext SelectedClaimContext
        {
            get
            {
                return selectedClaimContext;
            }
            set
            {
                SetProperty(ref selectedClaimContext, value);
            }
        }

        public string SelectedClaimContextDescription
        {
            get
            {
                return selectedClaimContext?.Description;
            }
            set
            {
                // Null or empty clears the selection; otherwise the first context whose
                // Description equals the value (ordinal, case-sensitive) wins, so duplicate
                // descriptions resolve to the earlier entry, and a value matching none makes First
                // throw InvalidOperationException.
                this.SelectedClaimContext = string.IsNullOrEmpty(value) ? null :
                    claimContextList.Where((c) => c.Description.Equals(value)).First();

                // Raised by hand so the submit command, which observes HasClaimContext,
                // re-evaluates CanSubmit.
                RaisePropertyChanged(nameof(this.HasClaimContext));
                RaisePropertyChanged(nameof(this.SelectedClaimContextDescription));
            }
        }

        public DelegateCommand SubmitCommand
        {
            get
            {
                return submitCommand;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Awaits the load started in OnNavigatingTo so the list is final before deciding. With one
        /// context, for example when the predicate leaves a single claim, it is selected and
        /// submitted at once; with zero or several the user picks. IsBusy is cleared only here,
        /// after any auto-submit has run.
        /// </summary>
        public override async void OnNavigatedTo(NavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            await this.claimContextListLoad;

            if (this.claimContextList.Count == 1)
            {
                this.SelectedClaimContext = this.claimContextList.First();
                await this.SubmitAsync();
            }

            IsBusy = false;
        }

        /// <summary>
        /// OnNavigatingTo cannot await, so the running load is kept in claimContextListLoad for
        /// OnNavigatedTo to await.
        /// </summary>
        public override void OnNavigatingTo(NavigationParameters parameters) => this.claimContextListLoad = this.LoadClaimContextListAsync(parameters);

        private async Task LoadClaimContextListAsync(NavigationParameters parameters)
        {
            IsBusy = true;

            base.OnNavigatingTo(parameters);

            // Clears any context left from an earlier visit before a new one is chosen.
            ClaimContext = null;

            string actionDescriptionParameter;
            if (parameters.TryGet(NavParameters.ActionDescription, out actionDescriptionParameter) && !string.IsNullOrWhiteSpace(actionDescriptionParameter))
            {
                ActionDescription = actionDescriptionParameter;
                RaisePropertyChanged(nameof(ActionDescription));
            }

            Func<ClaimListItem, bool> listPredicate;
            // Without a predicate every claim list item is kept.
            if (!parameters.TryGet(NavParameters.ListPredicate, out listPredicate))
            {
                listPredicate = (c) => true;
            }

            var claimContextListResponse = await this.dataService.GetClaimList();
            // Only a success code replaces the list; any other result shows a generic error and
            // calls NavigateSafeAsync, leaving claimContextList as it was.
            if (claimContextListResponse.ConvertToDerivedResponseCode().Equals(DerivedHttpResponseCodes.Success))
            {
                this.claimContextList = claimContextListResponse.Content.GetFilteredClaimContextList(listPredicate);
                RaisePropertyChanged(nameof(this.ClaimContextList));
                RaisePropertyChanged(nameof(this.HasClaims));
                RaisePropertyChanged(nameof(this.ClaimContextListDescriptions));
            }
            else
            {
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await NavigateSafeAsync(null, null, true);
            }

            // Read even after a failed load; overwritten only when the parameter is present, so an
            // earlier value survives a navigation that omits it.
            string contextId;
            if (parameters.TryGet(NavParameters.ContextId, out contextId))
            {
                this.contextId = contextId;
            }
        }

        private void CallCalvovo()
        {
            AnalyticsService.TrackEvent("contact", Tuple.Create("type", "call"));

            // The number comes from environment configuration; the dial goes through TryAndTrack
            // after the contact event is recorded.
            string phoneNumber = this.environmentConfiguration[App.ConfigurationKeys.ContactTelephone];
            AnalyticsService.TryAndTrack(() => deviceService.Call(phoneNumber));
        }

        private bool CanSubmit()
        {
            return selectedClaimContext != null;
        }

        private async Task SubmitAsync()
        {
            // The guard is needed because OnNavigatedTo calls SubmitAsync directly, bypassing
            // CanSubmit.
            if (selectedClaimContext == null)
            {
                return;
            }


            this.ClaimContext = selectedClaimContext;

            // A blank or null contextId sends no parameters at all rather than an empty entry.
            var parameters = !string.IsNullOrWhiteSpace(contextId) ? new NavigationParameters() : null;

            if (parameters != null)
                parameters.Add(NavParameters.ContextId, contextId);
            
            await this.NavigateSafeAsync(navigationParameters: parameters, 
                                        deselectPreviousTab: true, 
                                        recycleNavigation: true);
        }

        #endregion
    }
}
