/*
 * Code-behind for a search page that builds its XAML, sizes controls for the device idiom, and
 * wires events in the constructor. AdaptForIdiom scales the four suggestion tiles and their icons
 * from the screen width. The tablet methods move tiles 2 and 3 into a second grid row and enlarge
 * margins and fonts, while the phone methods change nothing. Suggestion labels are re-placed
 * whenever their text or renderer changes, and the result list fades in each time it becomes
 * visible. A shared flag lets only one press animation run at a time.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Extensions;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class SearchPage : ContentPage, IAdaptForIdiomComplex
    {
        /// <summary>
        /// Set when a press animation is committed and cleared in its finished callback, so taps
        /// during a running animation are ignored.
        /// </summary>
        private bool animationRunning;

        public SearchPage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because the named controls it sizes are only
            // assigned there.
            this.AdaptForIdiomComplex();

            // Workaround to disable spelling suggestions
            searchBoxEntry.Keyboard = Keyboard.Create(default(KeyboardFlags));
            
            // Needed to leave Safe Area for iPhone X's TabBarPage
            CrossDisplay.AddSafeAreaPadding(this, true, true, true, false);

            // Watch for label changes to adapt for idiom when they're complete
            labelSuggested0.PropertyChanged += LabelSuggested_PropertyChanged;
            labelSuggested1.PropertyChanged += LabelSuggested_PropertyChanged;
            labelSuggested2.PropertyChanged += LabelSuggested_PropertyChanged;
            labelSuggested3.PropertyChanged += LabelSuggested_PropertyChanged;

            // Support VoiceOver's reactions when obscured controls becomes visible
            resultListContainer.HeightRequest = 0;

            // The handler runs for every property change but acts only on IsVisible. Each time the
            // container turns visible, its opacity is reset to 0 and faded to 1 over 250 ms.
            resultListContainer.PropertyChanged += async (object sender, System.ComponentModel.PropertyChangedEventArgs e) =>
            {
                if (e.PropertyName.Equals(VisualElement.IsVisibleProperty.PropertyName))
                {
                    if(sender is ScrollView view && view.IsVisible)
                    {
                        view.Opacity = 0;
                        await view.FadeTo(1, 250);
                    }
                }
            };
        }
        
        public void AdaptForIdiom()
        {
            // The explicit cast yields one of the listed factors. For example, a factor of 0.39733
            // on a 375-wide screen gives tiles about 149 wide and 0.93288 × 149 ≈ 139 tall.
            double width = CrossDisplay.ScreenWidth * (double)new OnIdiomExtended<double> { SmallPhone = 0.38125d, Phone = 0.39733d, Tablet = 0.17688d };
            double height = 0.93288d * width;

            suggested0.WidthRequest = width;
            suggested1.WidthRequest = width;
            suggested2.WidthRequest = width;
            suggested3.WidthRequest = width;

            suggested0.HeightRequest = height;
            suggested1.HeightRequest = height;
            suggested2.HeightRequest = height;
            suggested3.HeightRequest = height;

            AdaptButtonIcon(imageSuggested0);
            AdaptButtonIcon(imageSuggested1);
            AdaptButtonIcon(imageSuggested2);
            AdaptButtonIcon(imageSuggested3);

            // Reserves twice the tab bar height below the content so the last items can scroll
            // clear of the bar.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;
        }

        public void AdaptForPhone()
        {
        }

        public void AdaptForSmallPhone()
        {
        }

        public void AdaptForSmallTablet()
        {
            // One margin value is shared by the search box, result list, new-term prompt and
            // suggestion padding, so these stay aligned.
            int sideMargin = 40;

            backButton.TranslationY = 0;

            // Moves tiles 2 and 3 from the first row to row 1, columns 2 and 3, giving the tablet
            // layout a second row.
            Grid.SetRow(suggested2, 1);
            Grid.SetRow(suggested3, 1);
            Grid.SetColumn(suggested2, 2);
            Grid.SetColumn(suggested3, 3);
            
            pageTitle.Margin = new Thickness(0, 180, 0, 0);
            pageTitle.FontSize = 48;

            searchBox.Margin = new Thickness(sideMargin, 60, sideMargin, 90);
            searchBoxGlass.WidthRequest = 25;
            searchBoxGlass.HeightRequest = 25;
            searchBoxEntry.FontSize = 25;
            searchBoxEntry.Margin = new Thickness(10, 0, 0, 0);
            searchBoxPlaceholder.FontSize = 25;
            searchBoxPlaceholder.Margin = new Thickness(10, 0, 0, 0);
            searchBoxCancel.WidthRequest = 70;
            searchBoxCancel.HeightRequest = 50;

            // The right margin is 75 wider than the side margin, so results stop short of the
            // right edge.
            resultList.Margin = new Thickness(sideMargin, 0, sideMargin + 75, 35);
            // A negative top margin pulls the result container up by 60 to overlap the space above
            // it.
            resultListContainer.Margin = new Thickness(0, -60, 0, 0);

            suggestNewTerm.Margin = new Thickness(sideMargin, 0);

            suggestedStackLayout.Margin = new Thickness(0, 75, 0, 90);
            suggestedStackLayout.Padding = new Thickness(sideMargin, 0);
            suggestedRecentList.Margin = new Thickness(0, 35, 0, 40);
            suggestedCardsTitle.Margin = new Thickness(0, 0, 0, 0);
        }

        public void AdaptForTablet()
        {
            // Wider side margin than the small-tablet layout; the rest mirrors AdaptForSmallTablet
            // with larger sizes.
            int sideMargin = 120;

            backButton.TranslationY = 0;

            Grid.SetRow(suggested2, 1);
            Grid.SetRow(suggested3, 1);
            Grid.SetColumn(suggested2, 2);
            Grid.SetColumn(suggested3, 3);

            pageTitle.Margin = new Thickness(0, 246, 0, 0);
            pageTitle.FontSize = 64;

            searchBox.Margin = new Thickness(sideMargin, 75, sideMargin, 90);
            searchBoxGlass.WidthRequest = 33;
            searchBoxGlass.HeightRequest = 33;
            searchBoxEntry.FontSize = 35;
            searchBoxEntry.Margin = new Thickness(10, 0, 0, 0);
            searchBoxPlaceholder.FontSize = 35;
            searchBoxPlaceholder.Margin = new Thickness(10, 0, 0, 0);
            searchBoxCancel.WidthRequest = 80;
            searchBoxCancel.HeightRequest = 60;

            resultList.Margin = new Thickness(sideMargin, 0, sideMargin + 80, 35);
            resultListContainer.Margin = new Thickness(0, -60, 0, 0);

            suggestNewTerm.Margin = new Thickness(sideMargin, 0);

            suggestedStackLayout.Margin = new Thickness(0, 75, 0, 90);
            suggestedStackLayout.Padding = new Thickness(sideMargin, 0);
            suggestedRecentList.Margin = new Thickness(0, 80, 0, 80);
            suggestedRecentTitle.FontSize = 19;
            suggestedCardsTitle.FontSize = 19;
        }

        /// <summary>
        /// Places the icon as a square centered horizontally, a quarter of the way down. With
        /// PositionProportional, only the position is proportional and the width is in absolute
        /// units.
        /// </summary>
        private void AdaptButtonIcon(Image image)
        {
            double width = CrossDisplay.ScreenWidth * (double)new OnIdiomExtended<double> { SmallPhone = 0.18096d, Phone = 0.18832d, Tablet = 0.09321d };

            AbsoluteLayout.SetLayoutBounds(image, new Rectangle(0.5, 0.25, width, width));
            AbsoluteLayout.SetLayoutFlags(image, AbsoluteLayoutFlags.PositionProportional);
        }

        private void AdaptButtonLabel(Label label)
        {
            // Skips a null label, which happens when the sender is not a Label, and skips blank
            // text, which would need no placement.
            if (label == null || string.IsNullOrWhiteSpace(label.Text))
                return;

            double screenWidth = CrossDisplay.ScreenWidth;

            // The tablet size grows with the screen. For example, a width of 768 gives 768 × 1.334
            // ≈ 1024.5, and × 0.01244 ≈ 12.7.
            label.FontSize = (double)new OnIdiomExtended<double> { SmallPhone = 11, Phone = 14, Tablet = 0.01244d * (screenWidth * 1.334) };

            double yPos = 0.840;
            // Two-line labels are placed lower so that both lines fit under the icon.
            if (label.Text.Contains("\n"))
            {
                yPos = 0.935;
            }

            AbsoluteLayout.SetLayoutBounds(label, new Rectangle(0.5, yPos, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
            AbsoluteLayout.SetLayoutFlags(label, AbsoluteLayoutFlags.PositionProportional);
        }

        void AnimatePush(object sender, EventArgs e)
        {
            if (!animationRunning)
            {
                // The cast throws if the sender is not a VisualElement.
                VisualElement el = (VisualElement)sender;

                var baseAnimation = new Animation();
                // Despite the names, only opacity changes: it dips from 1 to 0.8 over the first
                // 30% and returns over the remaining 70%.
                var shrinkAnimation = new Animation((s) => el.Opacity = s, 1, 0.8, Easing.SpringOut);
                var unshrinkAnimation = new Animation((s) => el.Opacity = s, 0.8, 1, Easing.SpringIn);

                baseAnimation.Add(0, 0.3, shrinkAnimation);
                baseAnimation.Add(0.3, 1, unshrinkAnimation);

                animationRunning = true;

                // Ticks every 16 ms for 300 ms, so the dip takes about 90 ms and the recovery
                // about 210 ms. The finished callback releases the flag.
                baseAnimation.Commit(this, "animatePush", 16, 300,
                    null, (d, b) => animationRunning = false, null);
            }
        }

        private void LabelSuggested_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Reacting to "Renderer" as well re-applies placement once the label is attached to
            // the screen, not just when its text changes.
            if (e.PropertyName.Equals(Label.TextProperty.PropertyName) ||
                e.PropertyName.Equals("Renderer"))
            {
                AdaptButtonLabel(sender as Label);
            }
        }

        private void FocusSearch(object sender, EventArgs e)
        {
            searchBoxEntry.Focus();
        }
    }
}
