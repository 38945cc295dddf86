/*
 * Base view model for pages that open NavigationItems. An item needing a claim first opens the
 * modal ClaimContextPage with a claim filter and is remembered in selectedItem. When navigation
 * returns to this page with a ClaimContext set, OnNavigatingTo resumes the remembered item with
 * the chosen claim. Other items navigate directly after a configured delay, and each completed
 * attempt is tracked before the remembered state is cleared.
 */
using System;
using System.Threading.Tasks;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.IServices.Common.Abstractions;

namespace Calvovo.Mobile.App.Customer.ViewModels
{
	internal class PageViewModelBaseNav : PageViewModelBase
	{
		private IEnvironmentConfiguration configuration;
		private DelegateCommand<NavigationItem> navigateToItemCommand;
		/// <summary>
		/// Holds the pending item across the detour to the claim picker; it is cleared after any
		/// completed navigation or when the user returns without a claim.
		/// </summary>
		private NavigationItem selectedItem;
		private bool relativeToPage;

		public PageViewModelBaseNav(
			IAnalyticsService analyticsService,
			IPageDialogService dialogService,
			INavigationService navigationService,
			IEnvironmentConfiguration configuration)
			: base(analyticsService, dialogService, navigationService)
		{
			this.configuration = configuration;
			this.navigateToItemCommand = new DelegateCommand<NavigationItem>(async (obj) => await NavigateToItem(obj));
		}

		public DelegateCommand<NavigationItem> NavigateToItemCommand
		{
			get
			{
				return this.navigateToItemCommand;
			}
		}

		public override async void OnNavigatingTo(NavigationParameters parameters)
		{
			base.OnNavigatingTo(parameters);

            IsBusy = true;

			if (parameters.IsBackNavigation())
			{
				// When the user returns with a claim chosen, the pending item resumes with the
				// incoming parameters and relativeToPage true, so its NavigationKey is used
				// instead of its Uri.
				if (ClaimContext != null && selectedItem != null)
				{
					await Task.Delay(250);
					await NavigateToItem(selectedItem, parameters, true);
				}
				else if (ClaimContext == null)
				{
					// Returning without a claim drops the pending item so it is not resumed later.
					selectedItem = null;
				}
			}

			IsBusy = false;
		}

		protected virtual async Task NavigateToItem(NavigationItem item, NavigationParameters claimContextParameters = null, bool relativeToPage = false)
		{
			if (item == null)
			{
				return;
			}

            IsBusy = true;
            this.relativeToPage = relativeToPage;

			// The item's parameters are copied into a new collection, so adding ClaimContext never
			// alters the item's own parameters.
			NavigationParameters parametersToSend = new NavigationParameters();
			if (item.NavigationParameters != null)
			{
				foreach (var parameter in item.NavigationParameters)
				{
					parametersToSend.Add(parameter.Key, parameter.Value);
				}
			}
			if (item.MustChooseClaim)
			{
				if (claimContextParameters == null)
				{
					this.selectedItem = item;
					this.relativeToPage = false;

					// Items without their own ListPredicate use the default. The two-argument
					// predicate is wrapped into a one-argument filter that captures the item for
					// the claim picker.
					var listPredicate = item.ListPredicate ?? AppNavigationConfiguration.MatchesRequiredBenefitDetailActive;
					Func<ClaimListItem, bool> predicate = c => listPredicate(item, c);

					NavigationParameters newClaimContextParameters = new NavigationParameters();
					newClaimContextParameters.Add("ActionDescription", item.ActionDescription);
					newClaimContextParameters.Add("ListPredicate", predicate);
					await NavigateSafeAsync("ClaimContextPage", newClaimContextParameters, useModalNavigation: true, navigationMode: NavigationMode.New, showNavigationErrorAlert: false);

                    IsBusy = false;
					return;
				}
				else
				{
					// If the returned parameters lack a ClaimContext, navigation goes ahead
					// without one.
					if (claimContextParameters.TryGetValue("ClaimContext", out ClaimContext claimContextValue))
					{
						parametersToSend.Add("ClaimContext", claimContextValue);
					}
				}
			}

			// This delay fixes a UI flash that is happening after the list predicate is invoked.
			// This delay happens on other Onblur pickers like the relationship picker and date picker.
		    await Task.Delay(int.Parse(this.configuration["NavigationDelay"]));
			// The delay above is NavigationDelay in milliseconds, and int.Parse throws if the
			// setting is missing or not an integer. The target is the NavigationKey when resuming
			// relative to this page, otherwise the item's Uri.
			bool isNavigationSuccessful = await NavigateSafeAsync(
                this.relativeToPage ? item.NavigationKey : item.Uri,
                parametersToSend,
                useModalNavigation: item.Modal,
                animated: false,
                wrapInNavigationPage: true,
                navigationMode: NavigationMode.New,
                showNavigationErrorAlert: true);

			AnalyticsService.TrackNavigation(this.GetType().Name, item.NavigationKey, ClaimContext, NavigationMode.New, isNavigationSuccessful);
			// State is cleared whether or not navigation succeeded, so a failed attempt is not
			// retried on the next back navigation.
			this.selectedItem = null;
			this.relativeToPage = false;

            IsBusy = false;
		}
	}
}
