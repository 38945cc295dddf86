/*
 * Lists the claims that have outstanding to-do items and opens the outstanding-items page for the
 * one selected. The list comes from a navigation parameter when a caller supplies one, otherwise
 * from the data service. MessageText then switches between a subtitle and a no-items message.
 * ClaimContext is cleared on arrival and set from the chosen item just before navigating.
 */
namespace Calvovo.Mobile.App.Customer.ViewModels
{
using Prism.Commands;

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Calvovo.Mobile.App.Customer.Abstractions;
using Calvovo.Mobile.App.Customer.Extensions;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.Views;
using Calvovo.Mobile.IServices.Common.Abstractions;
using Calvovo.Mobile.IServices.Common.Extensions;
using Xamarin.Forms;

/// <summary>
/// Defines the <see cref="TodoItemsPageViewModel" />.
/// </summary>
internal class TodoItemsPageViewModel : PageViewModelBase
{
    /// <summary>
    /// Key under which a caller can pass a ready list of ClaimListItem, which spares the fetch.
    /// </summary>
    public static class NavParameters
    {
        public const string BenefitsWithTodoItems = "BenefitsWithTodoItems";
    }

    #region Private Request Fields

    private readonly IAppDataService dataService;

    private string messageText;

    private readonly DelegateCommand<ClaimListItem> todoItemSelectedCommand;

    #endregion

    #region Public Properties

    /// <summary>
    /// Gets or sets the list of benefits with todo items.
    /// </summary>
    public List<ClaimListItem> BenefitsWithTodoItems { get; private set; } = new List<ClaimListItem>();

    /// <summary>
    /// Gets or sets indicating message display for ToDoItemsPage.
    /// </summary>
    public string MessageText
    {
        get
        {
            return this.messageText;
        }

        private set
        {
            SetProperty(ref this.messageText, value);
        }
    }

    /// <inheritdoc/>
    public override bool ReceivesPrimaryNavigationEvents => true;

    public DelegateCommand<ClaimListItem> TodoItemSelectedCommand => this.todoItemSelectedCommand;

    #endregion

    #region Constructors and Destructor

    /// <summary>
    /// Initializes a new instance of the class <see cref="TodoItemsPageViewModel" />.
    /// </summary>
    /// <param name="analyticsService">The analytics service.</param>
    /// <param name="dialogService">The dialog service.</param>
    /// <param name="navigationService">The navigation service.</param>
    /// <param name="dataService">The data service.</param>
    public TodoItemsPageViewModel(
        IAnalyticsService analyticsService,
        Prism.Services.IPageDialogService dialogService,
        Prism.Navigation.INavigationService navigationService,
        IAppDataService dataService)
        : base(analyticsService, dialogService, navigationService)
    {
        this.dataService = dataService;

        this.todoItemSelectedCommand = new DelegateCommand<ClaimListItem>(
            async (ClaimListItem i) =>
            {
                await this.OnTodoItemSelected(i);
            });
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Clearing here means ClaimContext holds a claim only between a selection in
    /// OnTodoItemSelected and the next arrival on this page.
    /// </summary>
    public override void OnNavigatedTo(Prism.Navigation.NavigationParameters parameters)
    {
        base.OnNavigatedTo(parameters);

        // Clear out the Claim Context
        this.ClaimContext = null;
    }

    public override async void OnNavigatingTo(Prism.Navigation.NavigationParameters parameters)
    {
        base.OnNavigatingTo(parameters);

        // The passed list is copied, so later changes to the caller's list don't reach this page;
        // the auto-property raises nothing itself, hence the manual notification.
        if (parameters.TryGet<List<ClaimListItem>>(NavParameters.BenefitsWithTodoItems, out var benefitList))
        {
            this.BenefitsWithTodoItems = new List<ClaimListItem>(benefitList);
            this.RaisePropertyChanged(nameof(this.BenefitsWithTodoItems));
        }
        else
        {
            await this.GetClaimListAsync(refreshFromServer: false);
        }

        // Evaluated after either path, so a failed fetch leaves the earlier list (initially empty)
        // and shows the no-items text.
        if (this.BenefitsWithTodoItems.Any())
        {
            this.MessageText = AppResources.TodoItems_Label_SubTitle;
        }
        else
        {
            this.MessageText = AppResources.TodoItems_Label_NoItems;
        }
    }

    #endregion

    #region Private Methods

    private async Task GetClaimListAsync(bool refreshFromServer)
    {
        this.IsBusy = true;

        // IsBusy is cleared as soon as the response arrives, before any error dialog appears.
        var response = await this.dataService.GetClaimList(refreshFromServer, "CALVOVO_CUSTOMER_EE");
        this.IsBusy = false;
        var responseCode = response.ConvertToDerivedResponseCode<ClaimListResponse>();

        // Only the Success code replaces the list; any other code shows a generic error and
        // navigates away, leaving the list unchanged.
        if (responseCode == "Success")
        {
            this.BenefitsWithTodoItems = new List<ClaimListItem>(response.Content.BenefitsWithTodoItems);
            this.RaisePropertyChanged(nameof(this.BenefitsWithTodoItems));
        }
        else
        {
            await this.DialogService.DisplayAlertAsync(AppResources.Dialog_Title_GenericError, AppResources.Dialog_Message_GenericError, AppResources.Text_Ok);

            await this.NavigateSafeAsync();
        }
    }

    private async Task OnTodoItemSelected(ClaimListItem item)
    {
        // ClaimContext is set from the item before the navigation call starts.
        this.ClaimContext = item.ToClaimContext();

        await this.NavigateSafeAsync(
            "OutstandingItemsPage",
            null,
            null,
            true,
            false,
            Prism.Navigation.NavigationMode.New,
            true,
            true);
    }

    #endregion
}
}
