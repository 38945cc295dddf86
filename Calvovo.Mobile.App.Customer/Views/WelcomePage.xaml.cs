/*
 * Runs a six-page swipeable carousel. Each page container fills the content area and sits a whole
 * number of screen widths to the side, and changing page means animating every container's
 * TranslationX so the chosen page lands at zero. Pan gestures drag all pages live and, on release,
 * snap to a neighbour through AnimateToIndex, which the previous and next buttons also call;
 * currentIndex, animationRunning and the pan bookkeeping fields are the state these paths share.
 * The constructor must fill the page and indicator lists before AdaptForIdiom, whose helpers
 * iterate them and place indicators, arrows and the bottom bar at absolute heights measured from
 * contentHeight. Reaching the last page slides the bottom bar off screen and hides the arrow
 * buttons, and leaving it restores them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
  public partial class WelcomePage : ContentPage, IAdaptForIdiom
  {
    /// <summary>
    /// Set just before an animation is committed and cleared in its finish callback; while set,
    /// pans, taps and further AnimateToIndex calls are ignored, so only one page transition runs at
    /// a time.
    /// </summary>
    private volatile bool animationRunning;

    private readonly double bottomButtonHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { Phone = 59, SmallTablet = 70, Tablet = 94 };
    /// <summary>
    /// Bottom bar height plus the bottom safe-area inset; translating the bar down by this much
    /// moves it fully past the inset as well, which is how the last page hides it.
    /// </summary>
    private readonly double bottomButtonHeightAdjusted;

    /// <summary>
    /// Usable height between the top and bottom safe-area insets; the absolute Y positions of the
    /// indicators, arrows, shadow and cover box are all measured from it.
    /// </summary>
    private readonly double contentHeight = CrossDisplay.ScreenHeight - CrossDisplay.SafeAreaInsetTop - CrossDisplay.SafeAreaInsetBottom;

    private readonly double indicatorSize = new OnIdiomExtended<double> { Phone = 12, SmallTablet = 14, Tablet = 18 };

    /// <summary>
    /// Used as the shadow strip's own height and, doubled, as the gap between the bar and the
    /// indicator row.
    /// </summary>
    private readonly double shadowHeight = 17;

    private Color indicatorActive = Colors.CalvovoSkyLight1;

    private Color indicatorInActive = Colors.CalvovoSkyLight5;

    /// <summary>
    /// Index of the page currently centred; it changes only when an animation finishes, never
    /// during a drag.
    /// </summary>
    private int currentIndex = 0;

    private List<StackLayout> pageContainers;

    private List<View> pageIndicators;

    /// <summary>
    /// TotalX of the previous pan event; PanUpdated reports cumulative offsets, so the difference
    /// from this value is the per-event movement applied to every page.
    /// </summary>
    private double lastTotalX = 0;

    /// <summary>
    /// Largest and smallest TotalX seen in the current gesture, reset on Started; on release they
    /// show whether the finger reversed direction.
    /// </summary>
    private double lastTotalXMax = 0;

    private double lastTotalXMin = 0;

    private readonly static double _pageDescriptionFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 16, Phone = 16, SmallTablet = 20, Tablet = 25 };
    /// <summary>
    /// Side inset for description text, also reused as the horizontal margin of loginButton and
    /// registerButton.
    /// </summary>
    private readonly static double _pageDescriptionMarginX = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 20, Phone = 47.5, Tablet = 0.275 * SizingUtilities.DesignWidth };
    private readonly static double _pageImageHeight = SizingUtilities.HeightRatio * new OnIdiomExtended<double> { SmallPhone = 200, Phone = 298, SmallTablet = 450, Tablet = 655 };
    private readonly static double _pageTitleFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { SmallPhone = 31, Phone = 34, SmallTablet = 40, Tablet = 54 };
    private readonly static Thickness _pageTitleMargin = new OnIdiomExtended<Thickness>
    {
      SmallPhone = new Thickness(0, SizingUtilities.WidthRatio * 30, 0, SizingUtilities.WidthRatio * 13),
      Phone = new Thickness(0, SizingUtilities.WidthRatio * 50, 0, SizingUtilities.WidthRatio * 12),
      SmallTablet = new Thickness(0, SizingUtilities.WidthRatio * 58, 0, SizingUtilities.WidthRatio * 20),
      Tablet = new Thickness(0, SizingUtilities.WidthRatio * 66, 0, SizingUtilities.WidthRatio * 28)
    };

    /// <summary>
    /// Static styles, so their idiom-scaled sizes are fixed once, when the class is first used.
    /// </summary>
    public readonly static Style pageDescription = new Style(typeof(Label))
    {
      Setters =
      {
        new Setter { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansRegular },
        new Setter { Property = Label.FontSizeProperty, Value = _pageDescriptionFontSize },
        new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
        new Setter { Property = View.MarginProperty, Value = new Thickness(_pageDescriptionMarginX, 0) },
        new Setter { Property = Label.TextColorProperty, Value = Colors.Slate }
      }
    };

    public readonly static Style pageImage = new Style(typeof(Image))
    {
      Setters =
      {
        new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFit },
        new Setter { Property = View.HeightRequestProperty, Value = _pageImageHeight }
      }
    };

    public readonly static Style pageTitle = new Style(typeof(Label))
    {
      Setters =
      {
        new Setter { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansLight },
        new Setter { Property = Label.FontSizeProperty, Value = _pageTitleFontSize },
        new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
        new Setter { Property = View.MarginProperty, Value = _pageTitleMargin },
        new Setter { Property = Label.TextColorProperty, Value = Colors.DarkishBlue }
      }
    };

    public WelcomePage()
    {
      // Must run first so the named XAML elements used below exist.
      InitializeComponent();

      pageContainers = new List<StackLayout>
      {
        page1Container,
        page2Container,
        page3Container,
        page4Container,
        page5Container,
        page6Container
      };

      // One indicator per page container, in the same order; only the first starts active because
      // currentIndex starts at 0, and AnimateToIndex colours indicator i by comparing i with the
      // page index, so the two counts must stay equal.
      pageIndicators = new List<View>();
      pageIndicators.Add(GetDefaultPageIndicator(true));
      pageIndicators.Add(GetDefaultPageIndicator());
      pageIndicators.Add(GetDefaultPageIndicator());
      pageIndicators.Add(GetDefaultPageIndicator());
      pageIndicators.Add(GetDefaultPageIndicator());
      pageIndicators.Add(GetDefaultPageIndicator());

      bottomButtonHeightAdjusted = bottomButtonHeight + CrossDisplay.SafeAreaInsetBottom;

      // Called only after both lists are filled, since the layout helpers iterate them.
      AdaptForIdiom();
    }

    public void AdaptForIdiom()
    {
      AdaptSafeArea();
      AdaptPageContainers();
      AdaptProceedToLoginButton();
      AdaptPageIndicatorContainer();
      AdaptButtons();
      AdaptLabelModifications();

      // Overrides the height the shared pageImage style gives, making the last page's image
      // smaller for each idiom.
      page6Image.HeightRequest = SizingUtilities.HeightRatio * new OnIdiomExtended<double>
      {
        SmallPhone = 160,
        Phone = 220,
        SmallTablet = 332,
        Tablet = 484
      };

      if (SizingUtilities.IsSmallPhone())
      {
        // On small phones the indicator row follows the next button's opacity, so it disappears
        // whenever the arrows are hidden on the approach to the last page.
        pageIndicatorContainer.SetBinding(VisualElement.OpacityProperty, new Binding(VisualElement.OpacityProperty.PropertyName, source: nextButton));
      }
    }



    private void AdaptButtons()
    {
      var iconHeight = new OnIdiomExtended<double> { Phone = 19.33, SmallTablet = 23.33, Tablet = 31.33 };
      var iconWidth = new OnIdiomExtended<double> { Phone = 10.75, SmallTablet = 12.97, Tablet = 17.42 };

      nextIcon.HeightRequest = iconHeight;
      prevIcon.HeightRequest = iconHeight;
      nextIcon.WidthRequest = iconWidth;
      prevIcon.WidthRequest = iconWidth;

      var horizontalPadding = new OnIdiomExtended<double> { SmallPhone = 23, Phone = 34, Tablet = 44 };
      // This padding makes each arrow button 44 units tall whatever the icon size: for Phone, (44
      // − 19.33) / 2 = 12.335 above and below.
      var verticalPadding = (44 - iconHeight) / 2;

      nextButton.Padding = new Thickness(horizontalPadding, verticalPadding);
      prevButton.Padding = new Thickness(horizontalPadding, verticalPadding);

      // Centres the arrows on the indicator row: indicatorsY plus half the indicator size is the
      // row's midline, and subtracting half the 44-unit button height gives the buttons' top edge.
      double buttonsY = contentHeight - bottomButtonHeight - shadowHeight * 2 - indicatorSize + (indicatorSize / 2) - ((iconHeight + verticalPadding * 2) / 2);

      // prevButton uses an absolute X of 0 (left edge); nextButton's X is proportional, so 1 pins
      // it to the right edge, while both keep the absolute Y.
      AbsoluteLayout.SetLayoutBounds(prevButton, new Rectangle(0, buttonsY, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
      AbsoluteLayout.SetLayoutFlags(prevButton, AbsoluteLayoutFlags.None);

      AbsoluteLayout.SetLayoutBounds(nextButton, new Rectangle(1, buttonsY, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
      AbsoluteLayout.SetLayoutFlags(nextButton, AbsoluteLayoutFlags.XProportional);

      loginButton.HeightRequest = bottomButtonHeight * 0.93;
      loginButton.Margin = new OnIdiomExtended<Thickness>
      {
        SmallPhone = new Thickness(_pageDescriptionMarginX, 15, _pageDescriptionMarginX, 16),
        Phone = new Thickness(_pageDescriptionMarginX, 21, _pageDescriptionMarginX, 16),
        Tablet = new Thickness(_pageDescriptionMarginX, 21, _pageDescriptionMarginX, 16)
      };

      registerButton.HeightRequest = loginButton.HeightRequest;
      registerButton.Margin = new Thickness(_pageDescriptionMarginX, 0);
    }

    private void AdaptLabelModifications()
    {
      page1Description.LineHeight = Styles.formDisplaySubTextLineHeight * 0.9;
      page2Description.LineHeight = Styles.formDisplaySubTextLineHeight * 0.9;
      page3Description.LineHeight = Styles.formDisplaySubTextLineHeight * 0.9;
      page4Description.LineHeight = Styles.formDisplaySubTextLineHeight * 0.9;
      page5Description.LineHeight = Styles.formDisplaySubTextLineHeight * 0.9;
      page6Description.LineHeight = Styles.formDisplaySubTextLineHeight * 0.9;

      // FormattedText takes over from Text, so the XAML text is copied into the first span with a
      // blank line after it, and a semibold sentence two points larger follows.
      page1Description.FormattedText = new FormattedString
      {
        Spans =
        {
          new Span { FontFamily = page1Description.FontFamily, FontSize = page1Description.FontSize, Text = page1Description.Text + Environment.NewLine + Environment.NewLine },
          new Span { FontFamily = Fonts.OpenSansSemiBold, FontSize = page1Description.FontSize + 2, Text = AppResources.WelcomePage1_Label_Description2 }
        }
      };

      // Thickness is a value type, so the margin is copied, edited and assigned back; the same top
      // margin, 1.25 times the description font size, is reused for the page 4 extra label.
      Thickness labelMargin = page3DescriptionExtra.Margin;
      labelMargin.Top = page3Description.FontSize * 1.25;
      page3Description.Text += Environment.NewLine;
      page3DescriptionExtra.FontSize = page3Description.FontSize - 3;
      page3DescriptionExtra.Margin = labelMargin;

      page4DescriptionExtra.FontSize = page4Description.FontSize - 3;
      page4DescriptionExtra.Margin = labelMargin;

      page6Description.FormattedText = new FormattedString
      {
        Spans =
        {
          new Span { FontFamily = page6Description.FontFamily, FontSize = page6Description.FontSize, Text = page6Description.Text + Environment.NewLine + Environment.NewLine },
          new Span { FontFamily = Fonts.OpenSansSemiBold, FontSize = page6Description.FontSize + (SizingUtilities.IsSmallPhone() ? 0 : 1), Text = AppResources.WelcomePage6_Label_Description2 }
        }
      };

      // Same copy-and-assign pattern, halving only the top margin of the last page's title.
      Thickness page6TitleMargin = page6Title.Margin;
      page6TitleMargin.Top *= 0.5;
      page6Title.Margin = page6TitleMargin;
    }

    private void AdaptPageContainers()
    {
      // Page i starts i screen widths to the right, so page 0 is on screen and the rest wait off
      // to the right; AnimateToIndex keeps this spacing by moving every page to width × (i −
      // index).
      for (int i = 0; i < pageContainers.Count; i++)
      {
        var page = pageContainers[i];

        // Batching defers layout until all of the page's properties are set.
        page.BatchBegin();

        page.Spacing = 0;
        page.TranslationX = CrossDisplay.ScreenWidth * i;

        // Proportional bounds 0,0,1,1 make every page fill the whole absolute layout; only
        // TranslationX tells them apart.
        AbsoluteLayout.SetLayoutBounds(page, new Rectangle(0, 0, 1, 1));
        AbsoluteLayout.SetLayoutFlags(page, AbsoluteLayoutFlags.All);

        page.BatchCommit();
      }
    }

    private void AdaptPageIndicatorContainer()
    {
      // The indicator row sits one indicator height plus two shadow heights above the bottom bar.
      double indicatorsY = contentHeight - bottomButtonHeight - shadowHeight * 2 - indicatorSize;

      pageIndicatorContainer.BatchBegin();

      foreach (var indicator in pageIndicators)
      {
        pageIndicatorContainer.Children.Add(indicator);
      }
      // Gap between circles is about 0.583 of their diameter, e.g. 12 × 0.583 ≈ 7 on phones.
      pageIndicatorContainer.Spacing = indicatorSize * 0.583;
      // An X of 0.5 is proportional and centres the auto-sized row; Y stays absolute.
      AbsoluteLayout.SetLayoutBounds(pageIndicatorContainer, new Rectangle(0.5, indicatorsY, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
      AbsoluteLayout.SetLayoutFlags(pageIndicatorContainer, AbsoluteLayoutFlags.XProportional);

      pageIndicatorContainer.BatchCommit();
    }

    private void AdaptProceedToLoginButton()
    {
      proceedToLoginButton.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double> { Phone = 16, SmallTablet = 19, Tablet = 26 };
      // The bar spans the full width with a fixed absolute height, and proportional position 0,1
      // pins it to the bottom edge.
      AbsoluteLayout.SetLayoutBounds(proceedToLoginButton, new Rectangle(0, 1, 1, (double)bottomButtonHeight));
      AbsoluteLayout.SetLayoutFlags(proceedToLoginButton, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

      // The shadow strip lies directly above the bottom bar, ending where the bar begins.
      double bottomShadowY = contentHeight - bottomButtonHeight - shadowHeight;

      AbsoluteLayout.SetLayoutBounds(bottomShadow, new Rectangle(0, bottomShadowY, 1, shadowHeight));
      AbsoluteLayout.SetLayoutFlags(bottomShadow, AbsoluteLayoutFlags.WidthProportional);
    }

    private void AdaptSafeArea()
    {
      CrossDisplay.AddSafeAreaMargin(Content, true, true, true, true);

      // With a bottom inset, a box in the bar's colour fills the inset strip below contentHeight;
      // binding its TranslationY to the bar keeps the two moving together, so the strip slides
      // away with the bar.
      if (CrossDisplay.SafeAreaInsetBottom > 0)
      {
        var bottomCoverBox = new BoxView
        {
          BackgroundColor = proceedToLoginButton.BackgroundColor
        };
        bottomCoverBox.SetBinding(VisualElement.TranslationYProperty, new Binding(nameof(proceedToLoginButton.TranslationY), source: proceedToLoginButton));
        contentContainer.Children.Add(bottomCoverBox, new Rectangle(0, contentHeight, 1, CrossDisplay.SafeAreaInsetBottom), AbsoluteLayoutFlags.WidthProportional);
      }
    }

    private void AnimateToIndex(int index)
    {
      if (!animationRunning)
      {
        var animation = new Animation();

        // Each page animates from its current offset, which may be mid-drag, to width × (i −
        // index): for index 2, page 0 goes to −2W, page 2 to 0 and page 3 to +W.
        for (int i = 0; i < pageContainers.Count; i++)
        {
          double translateTo = CrossDisplay.ScreenWidth * (i - index);
          var page = pageContainers[i];
          animation.Add(0, 1, new Animation((tx) => page.TranslationX = tx, page.TranslationX, translateTo));
        }

        // Going to the last page slides the bar down by bottomButtonHeightAdjusted; going to the
        // page before it slides the bar back to 0; other targets leave the bar where it is.
        if (index == pageContainers.Count - 1)
        {
          animation.Add(0, 1, new Animation((ty) => proceedToLoginButton.TranslationY = ty, proceedToLoginButton.TranslationY, bottomButtonHeightAdjusted));
        }
        else if (index == pageContainers.Count - 2)
        {
          animation.Add(0, 1, new Animation((ty) => proceedToLoginButton.TranslationY = ty, proceedToLoginButton.TranslationY, 0));
        }

        animationRunning = true;
        // Runs for 250 ms on a 16 ms tick; currentIndex changes only in the finish callback, after
        // the pages have settled.
        animation.Commit(this, "Translations", 16, 250, null, (d, b) =>
           {
             currentIndex = index;
             animationRunning = false;

             // The previous arrow fades out on the first page and back in on the second; returning
             // to the second-to-last page fades in both arrows, which were hidden on the way to
             // the last page.
             if (currentIndex == 0)
             {
               prevButton.FadeTo(0, 250);
             }
             else if (currentIndex == 1)
             {
               prevButton.FadeTo(1, 250);
             }
             else if (index == pageContainers.Count - 2)
             {
               prevButton.FadeTo(1, 250);
               nextButton.FadeTo(1, 250);
             }

             for (int i = 0; i < pageIndicators.Count; i++)
             {
               if (currentIndex == i)
               {
                 pageIndicators[i].BackgroundColor = indicatorActive;
               }
               else
               {
                 pageIndicators[i].BackgroundColor = indicatorInActive;
               }
             }
           });
      }
    }

    private CircleFrame GetDefaultPageIndicator(bool activeIndicator = false)
    {
      var indicator = new CircleFrame
      {
        BackgroundColor = activeIndicator ? indicatorActive : indicatorInActive,
        HeightRequest = indicatorSize,
        WidthRequest = indicatorSize
      };

      return indicator;
    }

    private void Handle_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
      // Dragging past either end is ignored outright, including the lastTotalX bookkeeping:
      // rightward on the first page or leftward on the last.
      bool cancelMovementProceed = (currentIndex == 0 && e.TotalX > 0) || (currentIndex == pageContainers.Count - 1 && e.TotalX < 0);

      if (!animationRunning && !cancelMovementProceed)
      {
        switch (e.StatusType)
        {
          case GestureStatus.Canceled:
          case GestureStatus.Completed:

            // A release with no recorded movement does nothing.
            if (Math.Abs(lastTotalX) >= double.Epsilon)
            {
              int index = currentIndex;
              // Orders pages by distance from the viewport while keeping each one's signed offset;
              // the two nearest are the current page and the neighbour the drag is revealing.
              List<Tuple<int, double, double>> nearest = pageContainers.Select((StackLayout p, int position) => new Tuple<int, double, double>(position, Math.Abs(p.TranslationX), p.TranslationX)).OrderBy((t)=> t.Item2).ToList();
              var first = nearest[0];
              var second = nearest[1];

              // A left drag that ended at its furthest left point picks the page entering from the
              // right. On page 1 dragged 0.3W left, page 1 is at −0.3W and page 2 at +0.7W; the
              // nearest has a negative offset, so the second, page 2, is chosen, and even a short
              // swipe advances.
              if (lastTotalX < 0 && lastTotalXMin >= lastTotalX)
              {
                index = first.Item3 > 0 ? first.Item1 : second.Item1;
              }
              else if (lastTotalX > 0 && lastTotalXMax <= lastTotalX)
              {
                index = first.Item3 < 0 ? first.Item1 : second.Item1;
              }

              // If the finger turned back before release, neither branch matches and index stays
              // currentIndex, so the pages snap back.
              AnimateToIndex(index);
            }

            break;
          case GestureStatus.Started:
            lastTotalXMax = 0;
            lastTotalXMin = 0;
            break;
          case GestureStatus.Running:

            for (int i = 0; i < pageContainers.Count; i++)
            {
              var page = pageContainers[i];

              // Applies only the movement since the last event, since TotalX is cumulative from
              // the start of the gesture.
              page.TranslationX = page.TranslationX + (e.TotalX - lastTotalX);

              // Dragging left from the second-to-last page lowers the bar in proportion to the
              // drag, so half a screen width moves it half of bottomButtonHeightAdjusted; the
              // arrows are hidden at once.
              if (currentIndex == i && i == pageContainers.Count - 2 && e.TotalX < 0)
              {
                proceedToLoginButton.TranslationY = bottomButtonHeightAdjusted * -e.TotalX / CrossDisplay.ScreenWidth;
                nextButton.Opacity = 0;
                prevButton.Opacity = 0;
              }
              else if (currentIndex == i && i == pageContainers.Count - 1 && e.TotalX > 0)
              {
                // Dragging right from the last page raises the bar in proportion, from fully
                // hidden at TotalX 0 to fully shown at one screen width.
                proceedToLoginButton.TranslationY = bottomButtonHeightAdjusted - (bottomButtonHeightAdjusted * e.TotalX / CrossDisplay.ScreenWidth);
              }
            }

            lastTotalXMax = Math.Max(lastTotalXMax, e.TotalX);
            lastTotalXMin = Math.Min(lastTotalXMin, e.TotalX);
            break;
        }

        // Recorded for every handled event, so Started sets it to that event's TotalX before any
        // Running deltas are applied.
        lastTotalX = e.TotalX;
      }
    }

    private void Handle_Tapped(object sender, EventArgs e)
    {
      // Buttons that are hidden or still fading in ignore taps, since Opacity must be at least 1.
      if (!animationRunning && (sender is VisualElement v && v.Opacity >= 1))
      {
        int index = currentIndex;
        if (sender.Equals(nextButton) && index < pageContainers.Count - 1)
        {
          index++;

          // Advancing from the second-to-last page hides both arrows at once; AnimateToIndex fades
          // them back in only when returning to that page.
          if (currentIndex == pageContainers.Count - 2)
          {
            prevButton.Opacity = 0;
            nextButton.Opacity = 0;
          }
        }
        else if (sender.Equals(prevButton) && index > 0)
        {
          index--;
        }

        // Also called when the index did not change, which re-snaps the pages to the current one.
        AnimateToIndex(index);
      }
    }
  }
}
