/*
 * Fills a leave picker with the user's active leaves on forward navigation and preselects one. The
 * compute command then validates the chosen leave and date and asks the data service for available
 * protection time. The result is split into a separate "FMLA" entry and the remaining accounts.
 * Compute clears every visibility flag and both result collections first, so each run starts from
 * an empty result before the flags are set again from the response. SelectedLeave and SelectedDate
 * validate themselves through IsValid(false) as they change, and Compute runs a full IsValid()
 * before calling the service.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Constants;
using System.Linq;
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
	internal class AvailableLeaveTimePageViewModel : PageViewModelBase
	{
		private readonly IAppDataService dataService;
		private readonly DelegateCommand computeCommand;

		private bool hasActiveLeave;
		private bool showComputation;
		private bool showFMLA;
		private bool showNoDataMessage;
		private bool showProtectionMessage;
		private bool hideBottomMessage;
		private List<AvailableProtectionTimeItem> fmlaList;
		/// <summary>
		/// Index 0 is always the placeholder pair keyed by AppResources.Text_Select, and active
		/// leaves follow it; the preselection logic in OnNavigatingTo relies on this order.
		/// </summary>
		private List <KeyValuePair<string, ClaimListItem>> leavesList;
		private GetAvailableProtectionTime gapt;

		public AvailableLeaveTimePageViewModel(
			IAnalyticsService analyticsService,
			IAppDataService dataService,
			IPageDialogService dialogService,
			INavigationService navigationService)
			: base(analyticsService, dialogService, navigationService)
		{
			this.dataService = dataService;
			this.showComputation = false;
			this.showFMLA = false;
			this.showProtectionMessage = false;
			this.hideBottomMessage = false;
			this.gapt = new GetAvailableProtectionTime();
			// The validators pass false, so while the user edits, only properties that are dirty
			// get revalidated; a clean property keeps whatever error it last had.
			this.SelectedLeave = new ValidatableProperty<KeyValuePair<string, ClaimListItem>>(() => IsValid(false));
			this.SelectedDate = new ValidatableProperty<string>(() => IsValid(false));
			computeCommand = new DelegateCommand(async () => await this.Compute());
			// Running the reset here leaves both properties holding accepted, clean values, so the
			// untouched placeholder is not flagged as an error until a full validation.
			ResetToInitialState();
		}

		public bool HasActiveLeave
		{
			get
			{
				return this.hasActiveLeave;
			}
			set
			{
				SetProperty(ref this.hasActiveLeave, value);
			}
		}

		public bool ShowComputation
		{
			get
			{
				return this.showComputation;
			}
			set
			{
				SetProperty(ref this.showComputation, value);
			}
		}

		public bool ShowFMLA
		{
			get
			{
				return this.showFMLA;
			}
			set
			{
				SetProperty(ref this.showFMLA, value);
			}
		}

		public bool ShowProtectionMessage
		{
			get
			{
				return this.showProtectionMessage;
			}
			set
			{
				SetProperty(ref this.showProtectionMessage, value);
			}
		}

		public bool ShowNoDataMessage
		{
			get
			{
				return this.showNoDataMessage;
			}
			set
			{
				SetProperty(ref this.showNoDataMessage, value);
			}
		}

		public bool HideBottomMessage
		{
			get
			{
				return this.hideBottomMessage;
			}
			set
			{
				SetProperty(ref this.hideBottomMessage, value);
			}
		}

		public List<AvailableProtectionTimeItem> FMLAList
		{
			get
			{
				return this.fmlaList;
			}
		}

		public List<KeyValuePair<string, ClaimListItem>> LeavesList
		{
			get
			{
				return this.leavesList;
			}
		}

		public ValidatableProperty<KeyValuePair<string, ClaimListItem>> SelectedLeave { get; }

		public ValidatableProperty<string> SelectedDate { get; }

		public DelegateCommand ComputeCommand
		{
			get
			{
				return computeCommand;
			}
		}

		public GetAvailableProtectionTime Gapt
		{
			get
			{
				return gapt;
			}
			set
			{
				SetProperty(ref gapt, value);
			}
		}

		/// <summary>
		/// Reads only the stored Error strings, so it reflects the last IsValid run rather than the
		/// current values.
		/// </summary>
		private bool HasAnyErrors
		{
			get
			{
				return !String.IsNullOrWhiteSpace(SelectedLeave.Error) ||
					   !String.IsNullOrWhiteSpace(SelectedDate.Error);
			}
		}

		public override async void OnNavigatingTo(NavigationParameters parameters)
		{
			base.OnNavigatingTo(parameters);

			// Back navigation keeps the existing list and selection; only a forward arrival
			// rebuilds them.
			if (!parameters.IsBackNavigation())
			{
				this.leavesList = new List<KeyValuePair<string, ClaimListItem>>();
				this.leavesList.Add(new KeyValuePair<string, ClaimListItem>(AppResources.Text_Select, new ClaimListItem()));

				IsBusy = true;

				var response = await this.dataService.GetClaimList(false, "CALVOVO_CUSTOMER_EE");

				IsBusy = false;

				// On a failed call or null content the list holds just the placeholder, and
				// HasActiveLeave keeps its previous value.
				if (response.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success && response.Content != null)
				{
					HasActiveLeave = response.Content.HasActiveLeaves;

					foreach (ClaimListItem leave in response.Content.Leaves)
					{
						if (leave.IsActiveLeave)
						{
							this.leavesList.Add(new KeyValuePair<string, ClaimListItem>(leave.NameOrProductAndId, leave));
						}
					}
				}

				if (ClaimContext != null)
				{
					// Find returns a default pair with null Key and Value when no leave matches
					// the claim id, which the next check catches, leaving the selection unchanged.
					var matchingLeave = leavesList.Find(k => k.Value.Identifier == ClaimContext.ClaimId);

					if (matchingLeave.Key != null && matchingLeave.Value != null)
					{
						SelectedLeave.Value = matchingLeave;
					}
				}
				else if (this.leavesList.Count == 2)
				{
					// A count of 2 means the placeholder plus exactly one active leave, so that
					// leave is chosen automatically; with zero or several leaves the placeholder
					// at index 0 stays selected.
					SelectedLeave.Value = this.leavesList[1];
				}
				else
				{
					SelectedLeave.Value = this.leavesList[0];

				}

				// Compute parses this text back with DateTime.TryParse before sending it in
				// yyyy-MM-dd form.
				this.SelectedDate.Value = DateTime.Now.ToString("M / d / yyyy");
				this.SelectedLeave.AcceptChanges();

				// leavesList is replaced through the field, not a setter, so bound views are told
				// about the new list explicitly.
				this.RaisePropertyChanged("LeavesList");
			}
		}

		public async Task Compute()
		{
			ShowComputation = false;
			ShowNoDataMessage = false;
			HideBottomMessage = true;
			ShowProtectionMessage = false;
			ShowFMLA = false;
			// FMLAList returns this field, so a fresh list is created on every run.
			this.fmlaList = new List<AvailableProtectionTimeItem> ();
			FMLAList.Clear();
			this.Gapt = new GetAvailableProtectionTime();

			if (IsValid())
			{
				IsBusy = true;

				string selectedDate = String.Empty;
				DateTime selectedDateConverted;

				// If parsing fails, selectedDate stays empty and the service is still called with
				// an empty date.
				if (DateTime.TryParse(SelectedDate.Value, out selectedDateConverted))
				{
					selectedDate = selectedDateConverted.ToString("yyyy-MM-dd");
				}

				HttpResponse<GetAvailableProtectionTime> getAvailableProtectionTimeResponse = await this.dataService.GetAvailableProtectionTime(this.SelectedLeave.Value.Value.Identifier, selectedDate);

				IsBusy = false;

				// Both a success status and Completion.Successful == true are required; anything
				// else, including null content, shows the generic error dialog.
				if (getAvailableProtectionTimeResponse.ConvertToDerivedResponseCode() == DerivedHttpResponseCodes.Success && getAvailableProtectionTimeResponse.Content?.Completion?.Successful == true)
				{
					if (getAvailableProtectionTimeResponse.Content != null)
					{
						ShowNoDataMessage = false;
						this.Gapt = getAvailableProtectionTimeResponse.Content;

						if (this.Gapt?.AvailableProtectionTime?.Any() ?? false)
						{
							ShowComputation = true;
							HideBottomMessage = true;
							RaisePropertyChanged("ShowComputation");

							foreach (var protectionTimeItem in this.Gapt.AvailableProtectionTime)
							{
								// Blank balance and utilized strings on the returned items are
								// filled with "0.0" before the items are bound.
								if (string.IsNullOrEmpty(protectionTimeItem.Account.TimeAccountBalance))
								{
									protectionTimeItem.Account.TimeAccountBalance = "0.0";
								}
								if (string.IsNullOrEmpty(protectionTimeItem.Account.TimeAccountUtilized))
								{
									protectionTimeItem.Account.TimeAccountUtilized = "0.0";
								}
							}

							// Matches the first item whose TimeAccount.Name is exactly "FMLA"
							// (case-sensitive). That item is moved into FMLAList and removed from
							// Gapt's list so it is shown only once.
							var fml = this.Gapt.AvailableProtectionTime.Find(item => item.TimeAccount.Name.Equals("FMLA"));

							if (fml != null)
							{
								FMLAList.Clear();
								FMLAList.Add(fml);
								this.Gapt.AvailableProtectionTime.Remove(fml);
								ShowFMLA = ShowComputation;
								RaisePropertyChanged("FMLAList");
							}
							else
							{
								FMLAList.Clear();
								this.ShowFMLA = false;
							}

							// Checked after the FMLA item is removed: a response containing only
							// the FMLA item shows the FMLA section but leaves
							// ShowProtectionMessage false.
							if (this.Gapt.AvailableProtectionTime.Any())
							{
								ShowProtectionMessage = true;
								RaisePropertyChanged("Gapt");
							}
						}
						else
						{
							ShowNoDataMessage = true;
							HideBottomMessage = true;
						}
					}
					else
					{
						ShowNoDataMessage = true;
						HideBottomMessage = true;
					}

					// Tracked on every successful response, including the no-data case.
					this.AnalyticsService.TrackEvent("leave_time_computed", SelectedLeave.Value.Value.ToClaimContext());
				}
				else
				{
					await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);
				}


			}
			else
			{
				await DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericValidationError, AppResources.Dialog_Message_GenericValidationError, AppResources.Text_Ok);
			}
		}

		/// <summary>
		/// With fullValidation true both fields are checked; otherwise only dirty ones are. The
		/// leave fails when its key is empty or equals the placeholder text, and the date fails
		/// only when empty, not when it cannot be parsed.
		/// </summary>
		public bool IsValid(bool fullValidation = true)
		{
			if (this.SelectedLeave.IsDirty || fullValidation)
			{
				if (String.IsNullOrEmpty(this.SelectedLeave.Value.Key) || this.SelectedLeave.Value.Key.Equals(AppResources.Text_Select))
				{
					this.SelectedLeave.Error = AppResources.AvailableLeaveTime_ValidationError_SelectedLeave_Required;
				}
				else
				{
					this.SelectedLeave.Error = null;
				}
			}

			if (this.SelectedDate.IsDirty || fullValidation)
			{
				if (String.IsNullOrEmpty(this.SelectedDate.Value))
				{
					this.SelectedDate.Error = AppResources.AvailableLeaveTime_ValidationError_SelectedDate;
				}
				else
				{
					this.SelectedDate.Error = null;
				}
			}

			return !this.HasAnyErrors;
		}

		public void ResetToInitialState()
		{
			// Resetting first and then setting and accepting the placeholder makes the placeholder
			// the new original value.
			SelectedLeave.ResetToOriginalValue();
			this.SelectedDate.Value = String.Empty;
			this.SelectedLeave.Value = new KeyValuePair<string, ClaimListItem>(AppResources.Text_Select, new ClaimListItem());
			this.SelectedLeave.AcceptChanges();
			this.SelectedDate.AcceptChanges();
		}
	}
}
