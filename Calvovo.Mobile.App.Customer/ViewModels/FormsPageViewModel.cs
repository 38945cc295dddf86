/*
 * Lists the authorization forms that the user can still submit online for the current claim, and
 * opens one when it is tapped. On forward navigation, GetFormsListAsync fetches form groups with
 * the claim context and keeps each group. It takes the last non-blank group description and
 * disclaimer for the labels, and flattens into Forms only the forms that are not yet submitted
 * online but are allowed online. Setting SelectedItem navigates to AuthorizationFormPage with the
 * chosen Form, passed under the key that page's view model reads.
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
using Calvovo.Mobile.IServices.Common.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class FormsPageViewModel : PageViewModelBase
    {
        private readonly IAppDataService dataService;

        private bool isListVisible;

        private bool isDisclaimerVisible;

        private bool uiTestFix;

        private string formDisplayGroupDescription;

        private string formDisplayGroupDisclaimer;

        private Form selectedItem;

        private List<Form> forms;

        private List<FormGroup> formGroups;

        public FormsPageViewModel(IAnalyticsService analyticsService, IAppDataService dataService, IPageDialogService dialogService, INavigationService navigationService, IAppDeviceService deviceService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;

            this.forms = new List<Form>();
            this.formGroups = new List<FormGroup>();
            this.formDisplayGroupDisclaimer = string.Empty;
            // Until a group supplies a non-blank description, the description label shows the
            // no-items message.
            this.formDisplayGroupDescription = AppResources.FormsPage_Label_NoItemsMessage;
        }

        public List<Form> Forms
        {
            get
            {
                return this.forms;
            }

            set
            {
                this.SetProperty(ref this.forms, value, nameof(this.Forms));
            }
        }

        public List<FormGroup> FormGroups
        {
            get
            {
                return this.formGroups;
            }

            set
            {
                this.SetProperty(ref this.formGroups, value, nameof(this.FormGroups));
            }
        }

        public string FormDisplayGroupDescription
        {
            get
            {
                return this.formDisplayGroupDescription;
            }

            set
            {
                this.SetProperty(ref this.formDisplayGroupDescription, value, nameof(this.FormDisplayGroupDescription));
            }
        }

        public string FormDisplayGroupDisclaimer
        {
            get
            {
                return this.formDisplayGroupDisclaimer;
            }

            set
            {
                this.SetProperty(ref this.formDisplayGroupDisclaimer, value, nameof(this.FormDisplayGroupDisclaimer));
            }
        }

        public bool IsListVisible
        {
            get
            {
                return this.isListVisible;
            }

            set
            {
                this.SetProperty(ref this.isListVisible, value, nameof(this.IsListVisible));
            }
        }

        public bool IsDisclaimerVisible
        {
            get
            {
                return this.isDisclaimerVisible;
            }

            set
            {
                this.SetProperty(ref this.isDisclaimerVisible, value, nameof(this.IsDisclaimerVisible));
            }
        }

        public Form SelectedItem
        {
            get
            {
                return this.selectedItem;
            }

            set
            {
                // Prism's SetProperty runs the callback only when the value actually changes, so
                // choosing the same Form again does not navigate twice; the async lambda runs as a
                // fire-and-forget Action.
                this.SetProperty(ref this.selectedItem, value, async () => await this.OnSelectedItemChanged());
            }
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);

            if (this.uiTestFix)
            {
                this.Forms = new List<Form>();
                this.FormGroups = new List<FormGroup>();
                this.uiTestFix = false;
                this.RaisePropertyChanged(nameof(this.Forms));
            }

            // Returning from AuthorizationFormPage does not fetch again, so the list stays as it
            // was.
            if (!parameters.IsBackNavigation())
            {
               await this.GetFormsListAsync();
            }
        }

        private async Task GetFormsListAsync()
        {
            this.IsBusy = true;
            var result = await this.dataService.GetEAuthFormList(this.ClaimContext);
            this.IsBusy = false;

            // A success code with null content leaves every list and label untouched; only a
            // non-success code shows the error and leaves the page.
            if (result.ConvertToDerivedResponseCode() == "Success")
            {
                if (result.Content != null)
                {
                    // Forms is replaced with a fresh list here, and items are then added to it
                    // without notification, which is why RaisePropertyChanged follows the loop.
                    this.Forms = new List<Form>();
                    this.IsListVisible = true;

                    foreach (var f in result.Content)
                    {
                        this.FormGroups.Add(f);

                        // Later groups overwrite earlier ones, so the last non-blank description
                        // wins: descriptions "A", "" and "C" leave "C".
                        if (!string.IsNullOrWhiteSpace(f.FormDisplayGroupDescription))
                        {
                            this.FormDisplayGroupDescription = f.FormDisplayGroupDescription;
                        }

                        // Once any group has a disclaimer, the disclaimer is shown; nothing in
                        // this class sets it back to false.
                        if (!string.IsNullOrWhiteSpace(f.FormDisplayGroupDisclaimer))
                        {
                            this.IsDisclaimerVisible = true;
                            this.FormDisplayGroupDisclaimer = f.FormDisplayGroupDisclaimer;
                        }

                        foreach (var fg in f.Forms)
                        {
                            bool isFormSubmittedOnline, isOnlineSubmissionAllowed;

                            // Both flags arrive as strings. A form is listed only if both parse as
                            // booleans (bool.TryParse ignores case) and read as not submitted and
                            // allowed: "False"/"True" is listed, but "false"/"yes" is not, because
                            // "yes" fails to parse.
                            if (bool.TryParse(fg.IsFormSubmittedOnline, out isFormSubmittedOnline)
                                && bool.TryParse(fg.IsOnlineSubmissionAllowed, out isOnlineSubmissionAllowed)
                                && isFormSubmittedOnline == false
                                && isOnlineSubmissionAllowed == true)
                            {
                                this.Forms.Add(fg);
                            }
                        }
                    }

                    this.RaisePropertyChanged(nameof(this.Forms));
                }
            }
            else
            {
                await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                await this.NavigateSafeAsync();
            }
        }

        /// <summary>
        /// Navigates only for a non-null selection, so clearing SelectedItem does nothing.
        /// </summary>
        private async Task OnSelectedItemChanged()
        {
            if (this.SelectedItem != null)
            {
                // Passes the Form object under the key that AuthorizationFormPageViewModel reads
                // in OnNavigatingTo.
                var navigationParameters = new NavigationParameters
                {
                    { AuthorizationFormPageViewModel.NavParameters.AuthorizationForm, this.SelectedItem }
                };

                await this.NavigateSafeAsync("AuthorizationFormPage", navigationParameters, null, true, false, NavigationMode.New, true, true);
            }
        }
    }
}
