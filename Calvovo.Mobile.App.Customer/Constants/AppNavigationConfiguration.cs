/*
 * Builds the app's navigation table by joining page-name segments into path strings for the
 * login-then-tabbed root and for each tab. Those paths feed a master list of NavigationItem
 * entries. Each entry pairs a page key with its URI, resource texts, icon, a ClaimType requirement
 * and, for claim-detail pages, a predicate that decides which ClaimListItem the page may open for.
 * Smaller suggested-search and quick-link lists are then filled by looking entries up in the
 * master list by key. Everything is static and set by field initializers, which run in the order
 * written. So the readonly URI strings must stay above the master list, and the master list above
 * the lists built from it.
 */
namespace Calvovo.Mobile.App.Customer.Constants {
    using System.Collections.Generic;
    using Models;
    using Views;

    /// <summary>
    /// Being static, the class is initialized once, the first time any member is touched. An
    /// exception thrown by any initializer below surfaces as a TypeInitializationException and
    /// leaves every member unusable.
    /// </summary>
    public static class AppNavigationConfiguration {
        /// <summary>
        /// These page-name segments are const, so they are substituted at compile time. Unlike the
        /// readonly fields, their position relative to the other fields does not matter.
        /// </summary>
        private const string primaryNavigationPageTemplate = "PrimaryNavigationPage";
        /// <summary>
        /// loginPageTemplate is used twice: inside PrimaryNav with SkipLogoutCheck=True, and in the
        /// LoginPage entry's URI without that query.
        /// </summary>
        private const string loginPageTemplate = "LoginPage";
        /// <summary>
        /// Each tab path places a wrapper segment before its inner page segment. The benefits,
        /// absences, contact and profile tabs all follow this pattern.
        /// </summary>
        private const string benefitsPageWrapperTemplate = "BenefitsPageWrapper";
        private const string benefitsPageTemplate = "BenefitsPage";
        private const string benefitDetailPageTemplate = "BenefitDetailPage";
        private const string absencesPageWrapperTemplate = "AbsencesPageWrapper";
        private const string absencesPageTemplate = "AbsencesPage";
        private const string contactPageWrapperTemplate = "ContactPageWrapper";
        private const string contactPageTemplate = "ContactPage";
        private const string profilePageWrapperTemplate = "ProfilePageWrapper";
        private const string profilePageTemplate = "ProfilePage";
        /// <summary>
        /// This is the outermost segment of every absolute path built here, including the LoginPage
        /// entry, which does not pass through PrimaryNav.
        /// </summary>
        private const string customNavigationPageNavigationTemplate = "CustomNavigationPage";

        /// <summary>
        /// This is the root shared by every tab: the custom navigation page, then the login page
        /// carrying its own query, then the primary tabbed page. It expands to
        /// CustomNavigationPage/LoginPage?SkipLogoutCheck=True/PrimaryNavigationPage. It has no
        /// leading slash; the list entries prepend one.
        /// </summary>
        internal static readonly string PrimaryNav = $"{customNavigationPageNavigationTemplate}/{loginPageTemplate}?SkipLogoutCheck=True/{primaryNavigationPageTemplate}";
        /// <summary>
        /// HomeTab holds the same string as PrimaryNav. Unlike the other tabs, it attaches no
        /// TabIndex query.
        /// </summary>
        internal static readonly string HomeTab = $"{PrimaryNav}";
        /// <summary>
        /// TabIndex=1 is attached as a query to the PrimaryNavigationPage segment, followed by the
        /// wrapper and inner page. For example, it yields
        /// CustomNavigationPage/LoginPage?SkipLogoutCheck=True/PrimaryNavigationPage?TabIndex=1/BenefitsPageWrapper/BenefitsPage.
        /// </summary>
        internal static readonly string BenefitsTab = $"{PrimaryNav}?TabIndex=1/{benefitsPageWrapperTemplate}/{benefitsPageTemplate}";
        /// <summary>
        /// BenefitDetail builds on BenefitsTab, which must be declared above it because readonly
        /// fields initialize in text order. If BenefitsTab were still null here, the interpolation
        /// would insert an empty string and yield just /BenefitDetailPage, with no error raised.
        /// </summary>
        internal static readonly string BenefitDetail = $"{BenefitsTab}/{benefitDetailPageTemplate}";
        /// <summary>
        /// The absences tab uses TabIndex=2. The AbsenceHistoryListPage, AddAbsencePage and
        /// AvailableLeaveTimePage entries append their own segment to this path.
        /// </summary>
        internal static readonly string AbsencesTab = $"{PrimaryNav}?TabIndex=2/{absencesPageWrapperTemplate}/{absencesPageTemplate}";
        /// <summary>
        /// With TabIndex=3, this path is itself the ContactPage entry's URI, and the
        /// SendAMessagePage entry extends it by one segment.
        /// </summary>
        internal static readonly string ContactTab = $"{PrimaryNav}?TabIndex=3/{contactPageWrapperTemplate}/{contactPageTemplate}";
        /// <summary>
        /// With TabIndex=4, this path serves as the ProfilePage entry's URI and as the base for
        /// CommunicationPreferencesPage.
        /// </summary>
        internal static readonly string ProfileTab = $"{PrimaryNav}?TabIndex=4/{profilePageWrapperTemplate}/{profilePageTemplate}";

        /// <summary>
        /// All three predicates share two conditions. First, the entry's RequiredClaimTypes must
        /// match the claim's ToClaimType result, with false passed as Matches' second argument.
        /// Second, ShouldPreventBenefitDetailNavigation must be unset. Because &amp;&amp;
        /// short-circuits, the claim's flags are read only after Matches returns true.
        /// </summary>
        internal static readonly System.Func<NavigationItem, ClaimListItem, bool> MatchesRequiredBenefitDetail = (n, c) => n.RequiredClaimTypes.Matches(c.ToClaimType(), false) && !c.ShouldPreventBenefitDetailNavigation;
        /// <summary>
        /// This predicate adds IsEligibleForDirectDeposit to the shared conditions. The
        /// DirectDepositPage entry is the only one that uses it.
        /// </summary>
        internal static readonly System.Func<NavigationItem, ClaimListItem, bool> MatchesRequiredBenefitDetailDirectDeposit = (n, c) => n.RequiredClaimTypes.Matches(c.ToClaimType(), false) && !c.ShouldPreventBenefitDetailNavigation && c.IsEligibleForDirectDeposit;
        /// <summary>
        /// This predicate adds !IsArchived, so pages using it are offered only for claims that are
        /// not archived. Eight entries use it: DeliveryDate, Forms, LastWorkDate, ReturnToWork,
        /// SendCalvovoInformation, MessageHistory, ContactInformation and UploadDocument. The other
        /// claim-detail pages use the plain MatchesRequiredBenefitDetail.
        /// </summary>
        internal static readonly System.Func<NavigationItem, ClaimListItem, bool> MatchesRequiredBenefitDetailActive = (n, c) => n.RequiredClaimTypes.Matches(c.ToClaimType(), false) && !c.ShouldPreventBenefitDetailNavigation && !c.IsArchived;

        /// <summary>
        /// The master table holds 26 entries with distinct NavigationKey values, so each key lookup
        /// below has a single possible match. Every entry whose Uri builds on BenefitDetail sets a
        /// ListPredicate; no other entry does. Three entries are Modal and use a bare page name
        /// with no leading slash: PrivacyNoticePage, NewEBSPage and TermsOfUsePage. The rest begin
        /// with / and spell the full path from the root. MessageHistoryPage nests under
        /// SendCalvovoInformationPage, and only DirectDepositPage adds AbsoluteNavigation=True to
        /// its last segment.
        /// </summary>
        internal static readonly List<NavigationItem> List = new List<NavigationItem> {
            new NavigationItem {
                // AbsenceHistoryListPage and AddAbsencePage share the flags (false, true, true),
                // while AvailableLeaveTimePage uses (false, true, false). None of the three
                // absence entries sets a ListPredicate.
                RequiredClaimTypes = new ClaimType(false, true, true),
                Description = AppNavigationResources.AbsenceHistoryPage_Description,
                Modal = false,
                MustChooseClaim = false,
                NavigationKey = "AbsenceHistoryListPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.AbsenceHistoryPage_Tags,
                Uri = $"/{AbsencesTab}/AbsenceHistoryListPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, true, true),
                ActionDescription = AppNavigationResources.AddAbsencePage_ActionDescription,
                Description = AppNavigationResources.AddAbsencePage_Description,
                IconFileName = "quicklinkAddAbsence.png",
                Modal = false,
                MustChooseClaim = false,
                NavigationKey = "AddAbsencePage",
                NavigationParameters = null,
                Tags = AppNavigationResources.AddAbsencePage_Tags,
                Uri = $"/{AbsencesTab}/AddAbsencePage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, true),
                ActionDescription = AppNavigationResources.ADARequestPage_ActionDescription,
                Description = AppNavigationResources.ADARequestPage_Description,
                ListPredicate = MatchesRequiredBenefitDetail,
                Modal = false,
                NavigationKey = "ADARequestPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.ADARequestPage_Tags,
                Uri = $"/{BenefitDetail}/ADARequestPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, true, false),
                ActionDescription = AppNavigationResources.AvailableLeaveTimePage_ActionDescription,
                CardDescription = AppNavigationResources.AvailableLeaveTimePage_CardDescription,
                Description = AppNavigationResources.AvailableLeaveTimePage_Description,
                IconFileName = "quicklinkAvailableLeaveTime.png",
                Modal = false,
                MustChooseClaim = false,
                NavigationKey = "AvailableLeaveTimePage",
                NavigationParameters = null,
                Tags = AppNavigationResources.AvailableLeaveTimePage_Tags,
                Uri = $"/{AbsencesTab}/AvailableLeaveTimePage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                CardDescription = AppNavigationResources.BenefitsPage_CardDescription,
                Description = AppNavigationResources.BenefitsPage_Description,
                Modal = false,
                MustChooseClaim = false,
                NavigationKey = "BenefitsPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.BenefitsPage_Tags,
                Uri = $"/{BenefitsTab}"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, true, true),
                ActionDescription = AppNavigationResources.RecentActivityPage_ActionDescription,
                Description = AppNavigationResources.RecentActivityPage_Description,
                IconFileName = "quicklinkRecentActivity.png",
                ListPredicate = MatchesRequiredBenefitDetail,
                Modal = false,
                NavigationKey = "RecentActivityPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.RecentActivityPage_Tags,
                Uri = $"/{BenefitDetail}/RecentActivityPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                CardDescription = AppNavigationResources.CommunicationPreferencesPage_CardDescription,
                Description = AppNavigationResources.CommunicationPreferencesPage_Description,
                IconFileName = "quicklinkCommunicationPrefs.png",
                Modal = false,
                NavigationKey = "CommunicationPreferencesPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.CommunicationPreferencesPage_Tags,
                Uri = $"/{ProfileTab}/CommunicationPreferencesPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                Description = AppNavigationResources.ContactPage_Description,
                IconFileName = "quicklinkContactCalvovo.png",
                Modal = false,
                NavigationKey = "ContactPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.ContactPage_Tags,
                Uri = $"/{ContactTab}"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, true, true),
                ActionDescription = AppNavigationResources.DeliveryDatePage_ActionDescription,
                Description = AppNavigationResources.DeliveryDatePage_Description,
                ListPredicate = MatchesRequiredBenefitDetailActive,
                Modal = false,
                NavigationKey = "DeliveryDatePage",
                NavigationParameters = null,
                Tags = AppNavigationResources.DeliveryDatePage_Tags,
                Uri = $"/{BenefitDetail}/DeliveryDatePage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, false, false),
                ActionDescription = AppNavigationResources.DirectDepositPage_ActionDescription,
                Description = AppNavigationResources.DirectDepositPage_Description,
                ListPredicate = MatchesRequiredBenefitDetailDirectDeposit,
                Modal = false,
                NavigationKey = "DirectDepositPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.DirectDepositPage_Tags,
                Uri = $"/{BenefitDetail}/DirectDepositPage?AbsoluteNavigation=True"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, false, true),
                ActionDescription = AppNavigationResources.FormsPage_ActionDescription,
                Description = AppNavigationResources.FormsPage_Description,
                ListPredicate = MatchesRequiredBenefitDetailActive,
                Modal = false,
                NavigationKey = "FormsPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.FormsPage_Tags,
                Uri = $"/{BenefitDetail}/FormsPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                Description = AppNavigationResources.HomePage_Description,
                Modal = false,
                NavigationKey = "HomePage",
                NavigationParameters = null,
                Tags = AppNavigationResources.HomePage_Tags,
                Uri = $"/{HomeTab}"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, true, true),
                ActionDescription = AppNavigationResources.LastWorkDatePage_ActionDescription,
                Description = AppNavigationResources.LastWorkDatePage_Description,
                ListPredicate = MatchesRequiredBenefitDetailActive,
                Modal = false,
                NavigationKey = "LastWorkDatePage",
                NavigationParameters = null,
                Tags = AppNavigationResources.LastWorkDatePage_Tags,
                Uri = $"/{BenefitDetail}/LastWorkDatePage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, true, true),
                ActionDescription = AppNavigationResources.LettersAndDocumentsPage_ActionDescription,
                Description = AppNavigationResources.LettersAndDocumentsPage_Description,
                ListPredicate = MatchesRequiredBenefitDetail,
                Modal = false,
                NavigationKey = "LettersAndDocumentsPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.LettersAndDocumentsPage_Tags,
                Uri = $"/{BenefitDetail}/LettersAndDocumentsPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                Description = AppNavigationResources.LoginPage_Description,
                Modal = false,
                NavigationKey = "LoginPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.LoginPage_Tags,
                Uri = $"/{customNavigationPageNavigationTemplate}/{loginPageTemplate}"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                Description = AppNavigationResources.PrivacyNoticePage_Description,
                Modal = true,
                NavigationKey = "PrivacyNoticePage",
                NavigationParameters = null,
                Tags = AppNavigationResources.PrivacyNoticePage_Tags,
                Uri = $"{"PrivacyNoticePage"}"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                Description = AppNavigationResources.AccountPage_Description,
                Modal = false,
                NavigationKey = "ProfilePage",
                NavigationParameters = null,
                Tags = AppNavigationResources.AccountPage_Tags,
                Uri = $"/{ProfileTab}"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, true, true),
                ActionDescription = AppNavigationResources.ReturnToWorkPage_ActionDescription,
                Description = AppNavigationResources.ReturnToWorkPage_Description,
                ListPredicate = MatchesRequiredBenefitDetailActive,
                Modal = false,
                NavigationKey = "ReturnToWorkPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.ReturnToWorkPage_Tags,
                Uri = $"/{BenefitDetail}/ReturnToWorkPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, true, true),
                CardDescription = AppNavigationResources.SendCalvovoInformationPage_CardDescription,
                Description = AppNavigationResources.SendCalvovoInformationPage_Description,
                IconFileName = "quicklinkSendMessage.png",
                ListPredicate = MatchesRequiredBenefitDetailActive,
                Modal = false,
                NavigationKey = "SendCalvovoInformationPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.SendCalvovoInformationPage_Tags,
                Uri = $"/{BenefitDetail}/SendCalvovoInformationPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                CardDescription = AppNavigationResources.SendAMessagePage_CardDescription,
                Description = AppNavigationResources.SendAMessagePage_Description,
                IconFileName = "quicklinkSendMessage.png",
                Modal = false,
                NavigationKey = "SendAMessagePage",
                NavigationParameters = null,
                Tags = AppNavigationResources.SendAMessagePage_Tags,
                Uri = $"/{ContactTab}/SendAMessagePage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, true, true),
                ActionDescription = AppNavigationResources.MessageHistoryPage_ActionDescription,
                Description = AppNavigationResources.MessageHistoryPage_Description,
                ListPredicate = MatchesRequiredBenefitDetailActive,
                Modal = false,
                NavigationKey = "MessageHistoryPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.MessageHistoryPage_Tags,
                Uri = $"/{BenefitDetail}/{"SendCalvovoInformationPage"}/MessageHistoryPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                CardDescription = AppNavigationResources.NewClaimPage_CardDescription,
                Description = AppNavigationResources.NewClaimPage_Description,
                IconFileName = "quicklinkStartNewBenefit.png",
                Modal = true,
                NavigationKey = "NewEBSPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.NewClaimPage_Tags,
                Uri = $"{"NewEBSPage"}"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(false, false, false),
                Description = AppNavigationResources.TermsOfUsePage_Description,
                Modal = true,
                NavigationKey = "TermsOfUsePage",
                NavigationParameters = null,
                Tags = AppNavigationResources.TermsOfUsePage_Tags,
                Uri = $"{"TermsOfUsePage"}"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, true, true),
                Description = AppNavigationResources.ContactInformationPage_Description,
                ListPredicate = MatchesRequiredBenefitDetailActive,
                Modal = false,
                NavigationKey = "ContactInformationPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.ContactInformationPage_Tags,
                Uri = $"/{BenefitDetail}/ContactInformationPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, true, true),
                ActionDescription = AppNavigationResources.UploadDocumentPage_ActionDescription,
                Description = AppNavigationResources.UploadDocumentPage_Description,
                IconFileName = "quicklinkUploadDocument.png",
                ListPredicate = MatchesRequiredBenefitDetailActive,
                Modal = false,
                NavigationKey = "UploadDocumentPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.UploadDocumentPage_Tags,
                Uri = $"/{BenefitDetail}/UploadDocumentPage"
            },
            new NavigationItem {
                RequiredClaimTypes = new ClaimType(true, false, false),
                ActionDescription = AppNavigationResources.ViewPaymentsPage_ActionDescription,
                Description = AppNavigationResources.ViewPaymentsPage_Description,
                ListPredicate = MatchesRequiredBenefitDetail,
                Modal = false,
                NavigationKey = "ViewPaymentsPage",
                NavigationParameters = null,
                Tags = AppNavigationResources.ViewPaymentsPage_Tags,
                Uri = $"/{BenefitDetail}/ViewPaymentsPage"
            }
        };

        /// <summary>
        /// Each of the four suggested-search lists holds four entries and begins with NewEBSPage;
        /// they differ only in the three pages that follow and their order. Entries come from List
        /// through GetItemByKey, so a key renamed in List but not here leaves null in that slot
        /// without any error.
        /// </summary>
        internal static readonly List<NavigationItem> SuggestedSearchListClaimsOnly = new List<NavigationItem> {
            GetItemByKey("NewEBSPage"),
            GetItemByKey("UploadDocumentPage"),
            GetItemByKey("RecentActivityPage"),
            GetItemByKey("SendAMessagePage")

        };
        /// <summary>
        /// This variant replaces the claim-detail pages with AddAbsencePage and
        /// AvailableLeaveTimePage, keeping SendAMessagePage last.
        /// </summary>
        internal static readonly List<NavigationItem> SuggestedSearchListLeavesOnly = new List<NavigationItem> {
            GetItemByKey("NewEBSPage"),
            GetItemByKey("AddAbsencePage"),
            GetItemByKey("AvailableLeaveTimePage"),
            GetItemByKey("SendAMessagePage")
        };
        /// <summary>
        /// This variant keeps AddAbsencePage from the leaves list and RecentActivityPage from the
        /// claims list. Here SendAMessagePage comes third, ahead of RecentActivityPage.
        /// </summary>
        internal static readonly List<NavigationItem> SuggestedSearchListClaimsAndLeaves = new List<NavigationItem> {
            GetItemByKey("NewEBSPage"),
            GetItemByKey("AddAbsencePage"),
            GetItemByKey("SendAMessagePage"),
            GetItemByKey("RecentActivityPage")
        };
        /// <summary>
        /// This variant pairs RecentActivityPage with AvailableLeaveTimePage, and SendAMessagePage
        /// again comes last.
        /// </summary>
        internal static readonly List<NavigationItem> SuggestedSearchListADARequestOnly = new List<NavigationItem> {
            GetItemByKey("NewEBSPage"),
            GetItemByKey("RecentActivityPage"),
            GetItemByKey("AvailableLeaveTimePage"),
            GetItemByKey("SendAMessagePage")
        };
        /// <summary>
        /// This is the shortest quick-link list, holding three entries, none of which sets a
        /// ListPredicate. Every quick-link list ends with CommunicationPreferencesPage followed by
        /// ContactPage.
        /// </summary>
        internal static readonly List<NavigationItem> QuickLinkListNoActive = new List<NavigationItem> {
            GetItemByKey("NewEBSPage"),
            GetItemByKey("CommunicationPreferencesPage"),
            GetItemByKey("ContactPage")
        };
        /// <summary>
        /// This list inserts RecentActivityPage and UploadDocumentPage after NewEBSPage. Both are
        /// claim-detail pages whose predicates filter which claims they can open for.
        /// </summary>
        internal static readonly List<NavigationItem> QuickLinkListClaimsOnly = new List<NavigationItem> {
            GetItemByKey("NewEBSPage"),
            GetItemByKey("RecentActivityPage"),
            GetItemByKey("UploadDocumentPage"),
            GetItemByKey("CommunicationPreferencesPage"),
            GetItemByKey("ContactPage")
        };
        /// <summary>
        /// This list has seven entries, starting with AddAbsencePage ahead of NewEBSPage. It holds
        /// the same keys in the same order as QuickLinkListClaimsAndLeaves, but it is a separate
        /// list instance, so editing one leaves the other unchanged.
        /// </summary>
        internal static readonly List<NavigationItem> QuickLinkListLeavesOnly = new List<NavigationItem> {
            GetItemByKey("AddAbsencePage"),
            GetItemByKey("NewEBSPage"),
            GetItemByKey("RecentActivityPage"),
            GetItemByKey("UploadDocumentPage"),
            GetItemByKey("AvailableLeaveTimePage"),
            GetItemByKey("CommunicationPreferencesPage"),
            GetItemByKey("ContactPage")
        };
        /// <summary>
        /// The contents are identical to QuickLinkListLeavesOnly, built as an independent list of
        /// its own.
        /// </summary>
        internal static readonly List<NavigationItem> QuickLinkListClaimsAndLeaves = new List<NavigationItem> {
            GetItemByKey("AddAbsencePage"),
            GetItemByKey("NewEBSPage"),
            GetItemByKey("RecentActivityPage"),
            GetItemByKey("UploadDocumentPage"),
            GetItemByKey("AvailableLeaveTimePage"),
            GetItemByKey("CommunicationPreferencesPage"),
            GetItemByKey("ContactPage")
        };

        /// <summary>
        /// This does a linear scan of List with List&lt;T&gt;.Find, comparing keys with string ==,
        /// which is ordinal and case-sensitive. It returns the first entry whose NavigationKey
        /// equals key, or null when none matches. It runs from the initializers above, so List must
        /// already be assigned. If List were declared below them, Find would be called on a null
        /// reference during type initialization.
        /// </summary>
        private static NavigationItem GetItemByKey(string key) => List.Find(i => i.NavigationKey == key);
    }
}
