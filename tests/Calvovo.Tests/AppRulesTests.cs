using System;
using System.Linq;
using System.Windows.Input;
using Calvovo.Mobile.App.Customer.Models;
using Calvovo.Mobile.App.Customer.ViewModels;
using Calvovo.Mobile.App.Customer.Views;
using Xunit;

namespace Calvovo.Tests
{
    /// <summary>
    /// Rules of the app's own types that the jobs rest on and no job test takes: the day suffix of absence
    /// dates, and the generic error that NavigateSafeAsync shows when a navigation fails.
    /// </summary>
    [Collection("App")]
    public class AppRulesTests : PhoneTests
    {
        public AppRulesTests(PhoneFixture fixture) : base(fixture)
        {
        }

        [Fact]
        public void AbsenceDetailDateShowsTheDayWithItsSuffix()
        {
            var item = new AbsenceHistoryItem { Start = new DateTime(2024, 3, 22, 9, 0, 0) };

            Assert.Equal("March 22nd, 2024", item.DetailStartDateTimeLong);
        }

        [Fact]
        public void AFailedNavigationShowsTheGenericErrorAndStaysOnThePage()
        {
            fixture.LogIn();
            var home = Assert.IsType<HomePage>(Phone.TopPage);

            Phone.Run(() => ((ICommand)((PageViewModelBase)home.BindingContext).NavigateToKeyCommand).Execute("NoSuchPage"));

            Assert.Equal(AppResources.Dialog_Title_GenericError, Phone.Dialogs.Last().Title);
            Do("answer " + AppResources.Text_Ok);
            Assert.Same(home, Phone.TopPage);
        }
    }
}
