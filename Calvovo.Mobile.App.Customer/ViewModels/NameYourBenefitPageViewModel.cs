/*
 * Lets the user rename a claim. Arrival requires a ClaimContext: without one it shows a generic
 * error and calls NavigateSafeAsync(null); with one it seeds BenefitName from ClaimName. Saving
 * validates the name and sends it through SaveClaimName. On success it updates the shared
 * ClaimContext, tracks the event, publishes BenefitNameUpdatedEvent with the context and calls
 * NavigateSafeAsync(null).
 */
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Events;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;
using Calvovo.Mobile.IServices.Common.Constants;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
	internal class NameYourBenefitPageViewModel : PageViewModelBase
	{
		private readonly IAppDataService dataService;
		private readonly IEventAggregator eventAggregator;
		private readonly DelegateCommand saveCommand;

		private string benefitName;

	    public NameYourBenefitPageViewModel(
            IAnalyticsService analyticsService, 
            IPageDialogService dialogService, 
            INavigationService navigationService, 
            IAppDataService dataService, 
            IEventAggregator eventAggregator)
	        :base(analyticsService, dialogService, navigationService)
	    {
	        this.dataService = dataService;
	        this.eventAggregator = eventAggregator;
	        this.saveCommand = new DelegateCommand(async () => await SaveAsync());
	    }

	    public string BenefitName
		{
			get
			{
				return this.benefitName;
			}
			set
			{
				SetProperty(ref this.benefitName, value);
			}
		}

		public DelegateCommand SaveCommand
		{
			get
			{
				return this.saveCommand;
			}
		}

	    public override async void OnNavigatingTo(NavigationParameters parameters)
	    {
			base.OnNavigatingTo(parameters);

			if (this.ClaimContext == null)
			{
				await this.DialogService.DisplayAlertAsync(
					AppResources.Dialog_Title_GenericError,
					AppResources.Dialog_Message_GenericError,
					AppResources.Text_Ok);

				await this.NavigateSafeAsync(null);
				return;
			}

			this.BenefitName = this.ClaimContext.ClaimName;
	    }

	    private async Task SaveAsync()
		{
			// Whitespace-only names are rejected here, but the name is not trimmed before the
			// length check or the save.
			if (string.IsNullOrWhiteSpace(this.BenefitName))
			{
				await this.DialogService.DisplayAlertAsync(
					AppResources.Dialog_Title_GenericValidationError,
					AppResources.NameYourBenefit_ValidationError_Required,
					AppResources.Text_Ok);
				return;
			}

			// The limit counts string.Length, so a 26-character name, including any leading or
			// trailing spaces, is rejected.
			if (this.BenefitName.Length > 25)
			{
				await this.DialogService.DisplayAlertAsync(
					AppResources.Dialog_Title_GenericValidationError,
					AppResources.NameYourBenefit_ValidationError_Length,
					AppResources.Text_Ok);
				return;
			}

			this.IsBusy = true;
			HttpResponse<string> response = await this.dataService.SaveClaimName(this.ClaimContext, this.BenefitName);
			this.IsBusy = false;

			if (response.ConvertToDerivedResponseCode().Equals(DerivedHttpResponseCodes.Success))
			{
				await this.DialogService.DisplayAlertAsync(
					AppResources.Dialog_Title_GenericUpdateSuccess,
					AppResources.Dialog_Message_GenericUpdateSuccess,
					AppResources.Text_Ok);

				// The context is changed only after the server reports success. Both ClaimName and
				// NameOrProduct are set so subscribers of the published event see the new name,
				// and on failure the context and typed text stay as they were so the user can
				// retry.
				ClaimContext.ClaimName = this.BenefitName;
				ClaimContext.NameOrProduct = this.BenefitName;
				AnalyticsService.TrackEvent("named_benefit", this.ClaimContext);
				eventAggregator.GetEvent<BenefitNameUpdatedEvent>().Publish(ClaimContext);
	            await NavigateSafeAsync(null);
			}
			else
			{
				await this.DialogService.DisplayAlertAsync(
					AppResources.Dialog_Title_GenericError,
					AppResources.Dialog_Message_GenericError,
					AppResources.Text_Ok);
			}
		}
	}
}
