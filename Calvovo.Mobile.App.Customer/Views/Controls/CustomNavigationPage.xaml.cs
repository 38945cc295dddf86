/*
 * A navigation page that turns off the navigation bar of each child page added to it, plus five
 * subclasses that add no behaviour of their own and differ from it only in type.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    public class CustomNavigationPage: NavigationPage
    {
        public CustomNavigationPage(): base()
        {
        }

        public CustomNavigationPage(Page root): base(root)
        {
        }

        /// <summary>
        /// Runs for each child element the page gains. A null child is skipped, and every other
        /// child has its navigation bar hidden.
        /// </summary>
        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child != null)
                NavigationPage.SetHasNavigationBar(child, false);
        }
    }

    /// <summary>
    /// Adds nothing to the base class. Each wrapper below likewise only forwards to the two base
    /// constructors.
    /// </summary>
    public class HomePageWrapper: CustomNavigationPage
    {
        public HomePageWrapper() : base() {

        }

        public HomePageWrapper(Page root) : base(root) {
        
        }

    }

    public class BenefitsPageWrapper : CustomNavigationPage
    {
        public BenefitsPageWrapper() : base() {

        }

        public BenefitsPageWrapper(Page root) : base(root)
        {

        }

    }

    public class AbsencesPageWrapper : CustomNavigationPage
    {
        public AbsencesPageWrapper() : base() {

        }

        public AbsencesPageWrapper(Page root) : base(root)
        {

        }

    }

    public class ContactPageWrapper : CustomNavigationPage
    {
        public ContactPageWrapper() : base() {

        }

        public ContactPageWrapper(Page root) : base(root)
        {

        }

    }

    public class ProfilePageWrapper : CustomNavigationPage
    {
        public ProfilePageWrapper() : base()
        {

        }

        public ProfilePageWrapper(Page root) : base(root)
        {

        }

    }
}
