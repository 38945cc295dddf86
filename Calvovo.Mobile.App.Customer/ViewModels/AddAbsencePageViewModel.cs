/*
 * Drives a page for adding an absence to one of the customer's leaves. On forward navigation it
 * loads a PTO alert message and the claim list, fills a leave picker with active leaves and
 * preselects one from the claim context or, when there is exactly one, that one. A banner combines
 * the model's PFL message with the PTO message and toggles DisplayMessage as a side effect of
 * being read. Submit validates, checks the entered dates against absence history for overlaps,
 * asks the user to confirm any overlap, posts the absence and then either resets the form for
 * another entry or leaves the page.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Navigation;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Prism.Services;
using Calvovo.Mobile.IServices.Common.Extensions;
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Extensions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
    internal class AddAbsencePageViewModel : PageViewModelBase, IConfirmNavigationAsync
    {
        /// <summary>
        /// One font size per device idiom, shared by every span of the banner.
        /// </summary>
        private static readonly double BannerMessageFontSize = new OnIdiomExtended<double>
        {
            SmallPhone = 14,
            Phone = 15,
            SmallTablet = 18,
            Tablet = 22
        };
        private readonly DelegateCommand submitCommand;
        private readonly IAppDataService dataService;
        private List<string> absenceReasons;
        private bool displayMessage;
        private string ptoMessage;
        private bool absenceOverlap;
        private string overlapLeaveNumber;
        public AddAbsence Model { get; } = new AddAbsence();
        private List<string> hoursList;
        private List<string> minutesList;
        private List<KeyValuePair<string, ClaimListItem>> leavesList;
        public AddAbsencePageViewModel(
            IAnalyticsService analyticsService,
            IAppDataService dataService,
             IPageDialogService dialogService,
        INavigationService navigationService)
            : base(analyticsService, dialogService, navigationService)
        {
            this.dataService = dataService;
            // Both pickers start with an empty entry, so HoursList holds "" plus 0 to 23 (25
            // items) and MinutesList holds "" plus 0 to 59 (61 items).
            hoursList = new List<string>();
            hoursList.Add(string.Empty);
            minutesList = new List<string>();
            minutesList.Add(string.Empty);
            for (var i = 0; i < 60; i++)
            {
                // One loop fills both lists; hours stop at 23 while minutes run to 59.
                if (i <= 23)
                {
                    HoursList.Add(i.ToString());
                }
                MinutesList.Add(i.ToString());
            }
            // The leading empty string gives the reason picker a blank first choice.
            absenceReasons = new List<string>
            {
                string.Empty,
                AppResources.AddAbsence_AbsenceReason_Bonding,
                AppResources.AddAbsence_AbsenceReason_Episode,
                AppResources.AddAbsence_AbsenceReason_General,
                AppResources.AddAbsence_AbsenceReason_Treatment,
                AppResources.AddAbsence_AbsenceReason_Other
            };

            displayMessage = false;
            ptoMessage = string.Empty;

            // The banner is rebuilt from the model's PFL text, so any change to that text must
            // re-raise it.
            Model.PFLMessage.PropertyChanged += (sender, e) => RaisePropertyChanged(nameof(BannerMessage));

            submitCommand = new DelegateCommand(async () => await Submit());
        }

        public List<string> AbsenceReasons => absenceReasons;
        public string OverlapLeaveNumber => overlapLeaveNumber;

        public List<string> HoursList => hoursList;
        public List<string> MinutesList => minutesList;
        public List<KeyValuePair<string, ClaimListItem>> LeavesList => leavesList;

        public DelegateCommand SubmitCommand => submitCommand;

        public bool DisplayMessage
        {
            get { return displayMessage; }
            set
            {
                SetProperty(ref displayMessage, value);
            }
        }

        public string PTOMessage
        {
            get { return ptoMessage; }
            set
            {
                // Setting the PTO text also re-raises BannerMessage so the banner picks up the new
                // text.
                SetProperty(ref ptoMessage, value, () =>
                    RaisePropertyChanged(nameof(BannerMessage)));
            }
        }

        /// <summary>
        /// Reading this property also sets DisplayMessage, so the banner's visibility only updates
        /// when it is read.
        /// </summary>
        public FormattedString BannerMessage
        {
            get
            {
                var ptoInformationMessage = PTOMessage == null ? string.Empty : PTOMessage;
                var pflInformationMessage = Model.PFLMessage.Value == null ? string.Empty : Model.PFLMessage.Value;

                var spans = new FormattedString
                {
                    Spans = {
                        new Span
                        {
                            // The first span is always the bold "please note" label, so a count
                            // above one means at least one message was added.
                            FontFamily = Fonts.OpenSansSemiBold,
                            Text = AppResources.AddAbsence_Label_PleaseNote,
                            FontSize = BannerMessageFontSize
                        }
                    }
                };

                if (Model.DisplayPFLMessage.Value)
                {
                    spans.Spans.Add(new Span
                    {
                        FontFamily = Fonts.OpenSansItalic,
                        Text = Model.PFLMessage.Value,
                        FontSize = BannerMessageFontSize
                    });
                    DisplayMessage = true;
                }

                // A newline is put before the PTO text only when PFL text exists, even if the PFL
                // span itself was not shown; for example PFL shown with PTO "X" gives three spans
                // with the last one reading "\nX".
                if (PTOMessage.Length > 0)
                {
                    if (pflInformationMessage.Length > 0)
                        ptoInformationMessage = "\n" + PTOMessage;

                    spans.Spans.Add(new Span
                    {
                        FontFamily =Fonts.OpenSansItalic,
                        Text = ptoInformationMessage,
                        FontSize = BannerMessageFontSize
                    });
                }

                // Only the label span means nothing to show, which hides the banner and overrides
                // the earlier true at the PFL step.
                if (spans.Spans.Count > 1)
                {
                    DisplayMessage = true;
                }
                else
                {
                    DisplayMessage = false;
                }

                return spans;
            }
        }

        public static class NavParameters
        {
            /// <summary>
            /// Navigation key under which a claim detail may be passed; its value is the text
            /// "ClaimDetail".
            /// </summary>
            public const string ClaimDetail = nameof(ClaimDetail);
        }

        public async Task<bool> CanNavigateAsync(NavigationParameters parameters)
        {
            // Leaving proceeds when nothing was edited or the user confirms the discard prompt;
            // answering No keeps the page.
            if (!Model.IsDirty || await DialogService.DisplayAlertAsync(
                    AppResources.Dialog_Title_GenericConfirmCancel,
                    AppResources.Dialog_Message_GenericConfirmCancel,
                    AppResources.Text_Yes,
                    AppResources.Text_No))
            {
                return true;
            }

            return false;
        }

        public override async void OnNavigatingTo(NavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Data is only loaded on forward navigation, so returning from another page keeps the
            // entered form and the loaded lists.
            if (!parameters.IsBackNavigation())
            {
                leavesList = new List<KeyValuePair<string, ClaimListItem>>();
                // Index 0 is always the "Select" placeholder with an empty ClaimListItem, so real
                // leaves start at index 1.
                leavesList.Add(new KeyValuePair<string, ClaimListItem>(AppResources.Text_Select, new ClaimListItem()));
                IsBusy = true;
                // Both calls are awaited one after the other, and the busy flag covers both.
                var response = await dataService.ShowPTOAlert();
                var leavesResponse = await dataService.GetClaimList(false, "CALVOVO_CUSTOMER_EE");
                IsBusy = false;
                if (response.ConvertToDerivedResponseCode() == "Success"
                    && response.Content != null && !string.IsNullOrEmpty(response.Content.Message))
                {
                    PTOMessage = response.Content.Message;
                    DisplayMessage = true;
                    RaisePropertyChanged(nameof(BannerMessage));
                }

                if (leavesResponse.ConvertToDerivedResponseCode() == "Success"
                    && leavesResponse.Content != null)
                {
                    // Only active leaves are offered in the picker.
                    foreach (var leave in leavesResponse.Content.Leaves)
                    {
                        if (leave.IsActiveLeave)
                        {
                            LeavesList.Add(new KeyValuePair<string, ClaimListItem>(leave.NameOrProductAndId, leave));
                        }
                    }
                }

                if (ClaimContext != null)
                {
                    // Find returns a default pair with null key and value when no leave matches
                    // the context claim, which the next check rejects and leaves the selection
                    // unchanged.
                    var selected = LeavesList.Find(k => k.Value.Identifier == ClaimContext.ClaimId);
                    if (selected.Key != null && selected.Value != null)
                    {
                        Model.SelectedLeave.Value = selected;
                        Model.AcceptChanges();
                    }
                }
                else
                {
                    // A count of 2 means the placeholder plus exactly one active leave.
                    if (LeavesList.Count == 2)
                    {
                        //Automatically select for user when only one item
                        Model.SelectedLeave.Value = LeavesList[1];
                    }
                    else
                    {
                        Model.SelectedLeave.Value = LeavesList[0];
                    }
                    // Accepting here makes the automatic selection the baseline, so it alone does
                    // not trigger the discard prompt.
                    Model.AcceptChanges();
                }
                // The list field was replaced rather than changed in place, so the binding must be
                // told to read it again.
                RaisePropertyChanged(nameof(LeavesList));
            }
        }

        private async Task GetAbsenceHistoryListAsync()
        {
            // Clears any earlier result; if either date text fails to parse, no request is made
            // and no overlap is reported.
            absenceOverlap = false;
            var startDay = Model.StartDateDateTime;
            var endDay = Model.EndDateDateTime;
            if (DateTime.TryParse(Model.EndDateDay.Value, out var endDateValue) && DateTime.TryParse(Model.StartDateDay.Value, out var startDateValue))
            {
                // History is queried by day, while the overlap test below uses the model's full
                // start and end date-times.
                var start = startDateValue.ToString("yyyy-MM-dd");
                var end = endDateValue.ToString("yyyy-MM-dd");
                var response = await dataService.GetAbsenceHistory(start, end);

                if (response.ConvertToDerivedResponseCode() == "Success"
                    && response.Content != null)
                {
                    foreach (var result in response.Content)
                    {
                        var actualStart = result.Start;
                        var actualEnd = result.End;
                        var latestStart = startDay > actualStart ? startDay : actualStart;
                        var earliestEnd = endDay < actualEnd ? endDay : actualEnd;
                        // Two ranges overlap when the later start is before the earlier end: a
                        // request 9:00–12:00 against an existing 11:00–13:00 gives 11:00 < 12:00,
                        // an overlap, while an existing 12:00–13:00 gives 12:00 = 12:00, no
                        // overlap.
                        if (latestStart < earliestEnd)
                        {
                            // With several overlapping records, the number kept is the last one
                            // seen.
                            overlapLeaveNumber = string.IsNullOrEmpty(result.LeaveID) ? string.Empty : result.LeaveID;
                            absenceOverlap = true;
                        }
                    }
                }
            }
        }

        private async Task Submit()
        {
            if (Model.IsValid())
            {
                IsBusy = true;
                absenceOverlap = false;
                // Stays true when there is no overlap; with an overlap it becomes the user's
                // answer, Submit or Go Back.
                var overlapSubmit = true;
                await GetAbsenceHistoryListAsync();
                if (absenceOverlap)
                {
                    overlapSubmit = await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_OverlappingAbsence,
                        $"" + string.Format(AppResources.Dialog_Message_OverlappingAbsence, overlapLeaveNumber),
                        AppResources.Text_Submit,
                        AppResources.Text_GoBack);
                }

                // Choosing Go Back skips the post, and the busy flag is cleared after this block.
                if (overlapSubmit)
                {
                    var response = await dataService.AddAbsence(Model);
                    IsBusy = false;
                    if (response.ConvertToDerivedResponseCode() == "Success")
                    {
                        var result = await DialogService.DisplayAlertAsync(
                        AppResources.Dialog_Title_GenericUpdateSuccess,
                        AppResources.AddAbsence_Dialog_Message_AddAnother,
                        AppResources.Text_Ok,
                        AppResources.Text_No
                        );

                        if (result)
                        {
                            // For "add another" the form is reset but the chosen leave is put back
                            // and accepted, so the next entry goes to the same leave without
                            // counting as an edit.
                            var selectedClaim = Model.SelectedLeave.Value;
                            Model.ResetToInitialState();
                            Model.SelectedLeave.Value = selectedClaim;
                            Model.AcceptChanges();
                        }
                        else
                        {
                            // Accepting before navigating keeps CanNavigateAsync from prompting
                            // about discarding the saved absence.
                            Model.AcceptChanges();
                            await this.NavigateSafeAsync();
                        }
                        // Tracked in both branches, using the claim context built from the
                        // selected leave.
                        AnalyticsService.TrackEvent("added_absence", Model.SelectedLeave.Value.Value.ToClaimContext());
             
                    }
                    else
                    {
                        await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
                    }
                }
                IsBusy = false;
            }
            else
            {
                // Unlike a failed post, failed validation shows the validation error dialog and
                // makes no request.
                await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
            }

        }

    }
}
