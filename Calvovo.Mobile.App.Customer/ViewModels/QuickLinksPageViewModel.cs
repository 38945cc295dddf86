/*
 * Supplies the quick-link list for its page, choosing among preset lists in
 * AppNavigationConfiguration according to which claim types the data service reports as active.
 * The list starts as the no-active preset. It is re-evaluated on each forward navigation, while
 * back navigation keeps the current list. Selecting a link tags it with its source page and hands
 * it to NavigateToItem.
 */
namespace Calvovo.Mobile.App.Customer.ViewModels
{
using System.Collections.Generic;

using Prism.Commands;

using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Calvovo.Mobile.IServices.Common.Models;

internal class QuickLinksPageViewModel : PageViewModelBaseNav
{
    private readonly IAppDataService dataService;

    private readonly DelegateCommand<NavigationItem> openLinkCommand;

    private List<NavigationItem> linkList;

    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of the class <see cref="QuickLinksPageViewModel" />.
    /// </summary>
    /// <param name="analyticsService">The analytics service.</param>
    /// <param name="dialogService">The dialog service.</param>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="configuration">The configuration Service</param>
    /// <param name="dataService">The data service.</param>
    public QuickLinksPageViewModel(
        IAnalyticsService analyticsService,
        Prism.Services.IPageDialogService dialogService,
        Prism.Navigation.INavigationService navigationService,
        Calvovo.Mobile.IServices.Common.Abstractions.IEnvironmentConfiguration configuration,
        IAppDataService dataService)
        : base(analyticsService, dialogService, navigationService, configuration)
    {
        this.dataService = dataService;

        // Default used until a successful fetch picks another list; it is also kept when no active
        // flag matches.
        linkList = AppNavigationConfiguration.QuickLinkListNoActive;

        this.openLinkCommand = new DelegateCommand<NavigationItem>(
            async (item) =>
            {
                // A fresh parameter set replaces whatever the item held, so each tap sends only
                // NavigationSource = QuickLinksPage and no claim context.
                item.NavigationParameters =
                    new Prism.Navigation.NavigationParameters();
                item.NavigationParameters.Add("NavigationSource", "QuickLinksPage");

                await this.NavigateToItem(item, claimContextParameters: null);
            });
    }

    #endregion

    #region Public Properties

    public List<NavigationItem> LinkList
    {
        get
        {
            return this.linkList;
        }

        set
        {
            SetProperty(ref this.linkList, value);
        }
    }

    public DelegateCommand<NavigationItem> OpenLinkCommand => this.openLinkCommand;

    #endregion

    #region Public Methods

    /// <inheritdoc/>
    public override async void OnNavigatingTo(Prism.Navigation.NavigationParameters parameters)
    {
        base.OnNavigatingTo(parameters);

        this.IsBusy = true;

        // Returning from a deeper page skips the fetch, so the list chosen earlier stays.
        bool isBackNavigation = parameters.IsBackNavigation();

        if (!isBackNavigation)
        {
            var response = await this.dataService.GetClaimList(false, "CALVOVO_CUSTOMER_EE");
            string responseCode = response.ConvertToDerivedResponseCode<ClaimListResponse>();

            if (responseCode.Equals("Success"))
            {
                var active = response.Content.ActiveClaimTypes;

                // Claim only, leave only, or both choose their matching list. With neither active,
                // an active ADARequest still selects the claims-only list, e.g. Claim false, Leave
                // false, ADARequest true gives QuickLinkListClaimsOnly. If none of these holds,
                // LinkList is left unchanged.
                if (active.Claim == true && active.Leave == false)
                {
                    this.LinkList = AppNavigationConfiguration.QuickLinkListClaimsOnly;
                }
                else if (active.Leave == true && active.Claim == false)
                {
                    this.LinkList = AppNavigationConfiguration.QuickLinkListLeavesOnly;
                }
                else if (active.Leave == true && active.Claim == true)
                {
                    this.LinkList = AppNavigationConfiguration.QuickLinkListClaimsAndLeaves;
                }
                else if (active.ADARequest == true)
                {
                    this.LinkList = AppNavigationConfiguration.QuickLinkListClaimsOnly;
                }
            }
            else
            {
                // On a failed response the user sees a generic error and the page navigates away
                // through the parameterless NavigateSafeAsync; IsBusy is still cleared afterwards.
                await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);

                await this.NavigateSafeAsync();
            }
        }

        this.IsBusy = false;
    }

    #endregion
}
}
