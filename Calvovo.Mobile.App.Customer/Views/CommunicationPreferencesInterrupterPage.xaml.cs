/*
 * Shows a full-screen interruption page that asks for text-messaging and W-2 delivery preferences,
 * then slides to a result view once the bound ShowResults value turns true. Two stacked containers
 * fill the same absolute layout; the result container starts one screen width to the right and is
 * brought in by ShowResultsChanged. Sizes, margins and fonts are picked per device idiom and
 * scaled by the SizingUtilities ratios, with shared values held in static fields that the adapt
 * methods read. The constructor must load the XAML before the adapt methods touch any named
 * element.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XS = Xamarin.Forms.Style;

namespace Calvovo.Mobile.App.Customer.Views
{

  public partial class CommunicationPreferencesInterrupterPage : ContentPage, Abstractions.IAdaptForIdiom
  {

    #region const and var

    /// <summary>
    /// Two-way by default, so the result view can be triggered from the binding context; the change
    /// callback runs the page transition, and because Xamarin.Forms calls it only when the value
    /// actually changes, setting true twice does not replay it.
    /// </summary>
    public static readonly BindableProperty ShowResultsProperty = BindableProperty.Create(nameof(CommunicationPreferencesInterrupterPage.ShowResults), typeof(bool),
      typeof(CommunicationPreferencesInterrupterPage), false, BindingMode.TwoWay, null, async (bindable, oldvalue, newvalue) =>
        { await ((CommunicationPreferencesInterrupterPage)bindable).ShowResultsChanged(); });

    public bool ShowResults {
      get { return (bool)GetValue(CommunicationPreferencesInterrupterPage.ShowResultsProperty); }
      set { SetValue(CommunicationPreferencesInterrupterPage.ShowResultsProperty, value); }
    }

    /// <summary>
    /// Result text for opting in to texts while the W-2 preference failed: it reuses the first
    /// three span objects of TextPreferenceInterrupterPage.TextSuccessMessage, then adds a blank
    /// line and the W-2 failure text styled like that message's first span.
    /// </summary>
    public static readonly FormattedString TextSavedOptInW2FailedMessage = new FormattedString() {
      Spans = {
        TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0],
        TextPreferenceInterrupterPage.TextSuccessMessage.Spans[1],
        TextPreferenceInterrupterPage.TextSuccessMessage.Spans[2],
        new Span(){ Text = Environment.NewLine + Environment.NewLine,
                    FontFamily = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].FontFamily,
                    ForegroundColor = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].ForegroundColor,
                    FontSize = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].FontSize
        },
        new Span(){ Text = AppResources.CommunicationPreferencesInterrupter_Label_ResultMessage_W2PrefSaveFailed,
                    FontFamily = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].FontFamily,
                    ForegroundColor = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].ForegroundColor,
                    FontSize = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].FontSize
        }
      }
    };

    /// <summary>
    /// Result text when only the W-2 save failure needs reporting, with no success spans before it.
    /// </summary>
    public static readonly FormattedString TextSavedOptOutW2FailedMessage = new FormattedString() {
      Spans = {
        new Span(){ Text = AppResources.CommunicationPreferencesInterrupter_Label_ResultMessage_W2PrefSaveFailed,
                    FontFamily = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].FontFamily,
                    ForegroundColor = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].ForegroundColor,
                    FontSize = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].FontSize
        }
      }
    };

    /// <summary>
    /// Result text for a failed text-message preference save, styled to match the first success
    /// span.
    /// </summary>
    public static readonly FormattedString W2SavedTextFailedMessage = new FormattedString() {
      Spans = {
        new Span(){ Text = AppResources.CommunicationPreferencesInterrupter_Label_ResultMessage_TextPrefSaveFailed,
                    FontFamily = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].FontFamily,
                    ForegroundColor = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].ForegroundColor,
                    FontSize = TextPreferenceInterrupterPage.TextSuccessMessage.Spans[0].FontSize
        }
      }
    };

    /// <summary>
    /// Instance style shared by the three section titles; it reads static size fields, which are
    /// all set before any instance is built, so declaration order does not matter here.
    /// </summary>
    private readonly XS sectionTitle = new XS(typeof(Label)) {
      Setters = {
        new Setter(){ Property = Label.FontFamilyProperty, Value = Fonts.OpenSansBold },
        new Setter(){ Property = Label.FontSizeProperty, Value = sectionTitleFontSize },
        new Setter(){ Property = View.MarginProperty, Value = new Thickness(0d, sectionTitleMarginTop, 0d, sectionTitleMarginBottom) },
        new Setter(){ Property = Label.TextColorProperty, Value = Colors.DarkishBlue }
      }
    };

    /// <summary>
    /// Two-unit-high rule placed one section-title top margin below the content above it.
    /// </summary>
    private readonly XS separatorStyle = new XS(typeof(BoxView)) {
      Setters = {
        new Setter(){ Property = VisualElement.BackgroundColorProperty, Value = Colors.CalvovoSlateLight5 },
        new Setter(){ Property = VisualElement.HeightRequestProperty, Value = 2 },
        new Setter(){ Property = View.MarginProperty, Value = new Thickness(0d, sectionTitleMarginTop, 0d, 0d) }
      }
    };

    /// <summary>
    /// Set for the whole page transition so a second true value arriving mid-animation is ignored
    /// rather than starting overlapping fades.
    /// </summary>
    private volatile bool animationRunning = false;

    #endregion const and var


    #region init

    public CommunicationPreferencesInterrupterPage()
    {
      // Creates the named XAML elements; every adapt method below dereferences them, so this has
      // to run first.
      this.InitializeComponent();

      // Binds ShowResults to the binding context's property of the same name; Default resolves to
      // the TwoWay mode declared on the bindable property.
      this.SetBinding(CommunicationPreferencesInterrupterPage.ShowResultsProperty, nameof(this.ShowResults), BindingMode.Default);

      this.AdaptForIdiom();
    }


    public void AdaptForIdiom()
    {
      this.AdaptPageContainers();
      this.AdaptPage1Contents();
      this.AdaptPage2Contents();

      // Pads all four edges by the device safe area after the layout values are set.
      CrossDisplay.AddSafeAreaPadding(this, true, true, true, true);
    }


    /// <summary>
    /// Returning true marks the hardware back press as handled, so the user cannot leave this page
    /// with it.
    /// </summary>
    protected override bool OnBackButtonPressed() { return true; }


    private void AdaptPage1Contents()
    {
      // Each idiom value is a step of 1.25 from the Phone value (SmallPhone is 0.875 of it); e.g.
      // with a height ratio of 1 a phone gets a 40-unit top margin and a tablet 62.5.
      var titleMarginTop = SizingUtilities.HeightRatio * (new OnIdiomExtended<double>() {
        SmallPhone = 35d,
        Phone = 40d,
        SmallTablet = 50d,
        Tablet = 62.5
      });

      this.titleLabel.FontSize = SizingUtilities.WidthRatio * (new OnIdiomExtended<double>() {
        SmallPhone = 26.25,
        Phone = 30d,
        SmallTablet = 37.5,
        Tablet = 46.875
      });

      this.titleLabel.Margin = new Thickness(0d, titleMarginTop, 0d, 0d);

      // Applies the shared instance styles rather than setting the properties one by one on each
      // label.
      this.lettersTitleLabel.Style = this.sectionTitle;
      this.textMessagingTitleLabel.Style = this.sectionTitle;
      this.w2TitleLabel.Style = this.sectionTitle;

      this.separator1.Style = this.separatorStyle;
      this.separator2.Style = this.separatorStyle;

      // Only the middle span is bold, so the three resource strings have to be read as one
      // sentence.
      this.lettersSubtitleLabel.FormattedText = new FormattedString() {
        Spans = {
          new Span(){ Text = AppResources.CommunicationPreferencesInterrupter_Label_LettersSubtitle1, FontFamily = Fonts.OpenSansRegular, FontSize = bodyFontSize },
          new Span(){ Text = AppResources.CommunicationPreferencesInterrupter_Label_LettersSubtitle2, FontFamily = Fonts.OpenSansBold, FontSize = bodyFontSize },
          new Span(){ Text = AppResources.CommunicationPreferencesInterrupter_Label_LettersSubtitle3, FontFamily = Fonts.OpenSansRegular, FontSize = bodyFontSize }
        }
      };

      this.textMessagingSubtitleLabel.FontSize = bodyFontSize;
      // The red asterisk span marks the question as required and matches the legend built in
      // requiredLabel.
      this.textMessagingQuestionLabel.FormattedText = new FormattedString() {
        Spans = {
          new Span() { FontFamily = Fonts.OpenSansSemiBold, FontSize = sectionTitleFontSize, ForegroundColor = Color.FromHex("#506575"), Text = AppResources.CommunicationPreferencesInterrupter_Label_TextMessageQuestion },
          new Span() { FontFamily = Fonts.OpenSansSemiBold, ForegroundColor = Color.Red, Text = " *" }
        }
      };

      // With genericVerticalSpace at 20 this gives 27 units above and about 13.3 below.
      this.textMessagingQuestionLabel.Margin = new Thickness(0d, genericVerticalSpace * 1.35, 0d, genericVerticalSpace / 1.5);

      // iOS takes half the shared line height; other platforms mirror its distance from 1 around
      // 1, e.g. a value of 1.2 gives 0.6 on iOS and 0.9 elsewhere.
      var labelLineHeight = Device.RuntimePlatform.Equals(Device.iOS) ? (Styles.formDisplaySubTextLineHeight * .5) : ((1d - Styles.formDisplaySubTextLineHeight) * .5) + 1d;
      this.textMessagingDisclaimerLabel.FontSize = calloutFontSize;
      this.textMessagingDisclaimerLabel.LineHeight = labelLineHeight;

      // Each radio row gets the same column layout, then a top gap of one vertical space.
      this.AdaptRadioButtonGrid(this.textMessageNoGrid);
      this.textMessageNoGrid.Margin = new Thickness(0d, genericVerticalSpace, 0d, 0d);
      this.textMessageNoLabel.FontSize = calloutFontSize;
      this.textMessageNoLabel.LineHeight = labelLineHeight;

      this.AdaptRadioButtonGrid(this.textMessageYesGrid);
      this.textMessageYesGrid.Margin = new Thickness(0d, genericVerticalSpace, 0d, 0d);
      this.textMessageYesLabel.FontSize = calloutFontSize;
      this.textMessageYesLabel.LineHeight = labelLineHeight;

      this.w2QuestionLabel.FormattedText = new FormattedString() {
        Spans = {
          new Span() { FontFamily = Fonts.OpenSansSemiBold, FontSize = sectionTitleFontSize, ForegroundColor = Color.FromHex("#506575"), Text = AppResources.CommunicationPreferencesInterrupter_Label_W2Question },
          new Span() { FontFamily = Fonts.OpenSansSemiBold, ForegroundColor = Color.Red, Text = " *" }
        }
      };

      this.AdaptRadioButtonGrid(this.w2PaperlessGrid);
      // Paperless and mail rows share a half gap between them, and the mail row keeps 1.5 spaces
      // below before the required legend.
      this.w2PaperlessGrid.Margin = new Thickness(0d, genericVerticalSpace, 0d, genericVerticalSpace / 2d);
      this.w2PaperlessLabel.FontSize = calloutFontSize;

      this.AdaptRadioButtonGrid(this.w2MailGrid);
      this.w2MailGrid.Margin = new Thickness(0d, genericVerticalSpace / 2d, 0d, genericVerticalSpace * 1.5);
      this.w2MailLabel.FontSize = calloutFontSize;

      // Legend that explains the red asterisks shown on the two questions.
      this.requiredLabel.FormattedText = new FormattedString() {
        Spans = {
          new Span() { FontSize = calloutFontSize, FontFamily = Fonts.OpenSansRegular, ForegroundColor = Color.Red, Text = "*" },
          new Span() { FontSize = calloutFontSize, FontFamily = Fonts.OpenSansRegular, ForegroundColor = Colors.BayouxBlue, Text = AppResources.CommunicationPreferencesInterrupter_Label_Required }
        }
      };

      this.requiredLabel.Margin = new Thickness(0d, genericVerticalSpace, 0d, genericVerticalSpace * 2d);
    }


    private void AdaptPage2Contents()
    {
      // Sets a square image, height and width both scaled by width ratio, e.g. 160 on a phone at
      // ratio 1.
      var imageSideLength = SizingUtilities.WidthRatio * (new OnIdiomExtended<double>() {
        SmallPhone = 130d,
        Phone = 160d,
        SmallTablet = 207d,
        Tablet = 276d
      });

      this.resultImage.HeightRequest = imageSideLength;
      this.resultImage.WidthRequest = imageSideLength;
      this.resultImage.Margin = new Thickness(0d, genericVerticalSpace * 4d, 0d, genericVerticalSpace);

      this.resultTitleLabel.FontSize = SizingUtilities.WidthRatio * (new OnIdiomExtended<double>() {
        SmallPhone = 23.625,
        Phone = 27d,
        SmallTablet = 33.75,
        Tablet = 42.1875
      });

      this.resultMessageLabel.Margin = new Thickness(0d, genericVerticalSpace * .75, 0d, 0d);

      // Bottom margin is 1.5 times the button's requested height.
      this.continueButton.Margin = new Thickness(0d, 0d, 0d, this.continueButton.HeightRequest * 1.5);
    }


    private void AdaptPageContainers()
    {
      // Proportional bounds of (0, 0, 1, 1) with all flags set make each container fill the whole
      // absolute layout, so both overlap exactly.
      AbsoluteLayout.SetLayoutBounds(this.page1Container, new Rectangle(0d, 0d, 1d, 1d));
      AbsoluteLayout.SetLayoutFlags(this.page1Container, AbsoluteLayoutFlags.All);

      AbsoluteLayout.SetLayoutBounds(this.page2Container, new Rectangle(0d, 0d, 1d, 1d));
      AbsoluteLayout.SetLayoutFlags(this.page2Container, AbsoluteLayoutFlags.All);

      this.page1ContentContainer.Margin = new Thickness(pageContainerMarginX, 0d);
      this.page2ContentContainer.Margin = new Thickness(pageContainerMarginX, 0d);

      // Parks the result container just off the right edge until ShowResultsChanged brings it back
      // to zero.
      this.page2Container.TranslationX = CrossDisplay.ScreenWidth;
    }


    /// <summary>
    /// Expects the grid to have at least one column; the first column is sized to the section title
    /// font and the gap to the callout font.
    /// </summary>
    private void AdaptRadioButtonGrid(Grid grid)
    {
      grid.ColumnDefinitions[0].Width = sectionTitleFontSize;
      grid.ColumnSpacing = calloutFontSize;
    }


    /// <summary>
    /// Runs only on a change to true while no transition is active; setting false does nothing and
    /// does not restore the form.
    /// </summary>
    private async Task ShowResultsChanged()
    {
      if (this.ShowResults && !this.animationRunning) {
        this.animationRunning = true;

        // Made transparent before it moves onto the screen, so it does not flash over the form
        // during the fade-out.
        this.page2Container.Opacity = 0d;
        this.page2Container.TranslationX = 0;

        // Only the form's content fades; its container stays opaque and is then moved away.
        await this.page1ContentContainer.FadeTo(0d, 250);

        // Moving the form one screen width left keeps its controls out of the way of the result
        // view.
        this.page1Container.TranslationX = -CrossDisplay.ScreenWidth;

        // Fade-in is slightly longer than the 250 ms fade-out, giving 600 ms in total.
        await this.page2Container.FadeTo(1d, 350, Easing.SinIn);

        this.animationRunning = false;
      }
    }

    #endregion init


    #region const and var (static)

    /// <summary>
    /// Tablets use a fifth of the screen width on each side instead of a fixed scaled margin.
    /// </summary>
    private static readonly double pageContainerMarginX = new OnIdiomExtended<double>() {
      SmallPhone = 36d * SizingUtilities.WidthRatio,
      Phone = 40d * SizingUtilities.WidthRatio,
      Tablet = 0.2 * CrossDisplay.ScreenWidth
    };

    /// <summary>
    /// Shared vertical unit for most margins here; phone base is 20, scaled by the height ratio.
    /// </summary>
    private static readonly double genericVerticalSpace = SizingUtilities.HeightRatio * (new OnIdiomExtended<double>() {
      SmallPhone = 17.5,
      Phone = 20d,
      SmallTablet = 25d,
      Tablet = 31.25
    });

    /// <summary>
    /// Body text size; phone base 15, with the idiom values following the 0.875 and 1.25 steps.
    /// </summary>
    private static readonly double bodyFontSize = SizingUtilities.WidthRatio * (new OnIdiomExtended<double>() {
      SmallPhone = 13.125,
      Phone = 15d,
      SmallTablet = 18.75,
      Tablet = 23.4375
    });

    private static readonly double calloutFontSize = SizingUtilities.WidthRatio * (new OnIdiomExtended<double>() {
      SmallPhone = 13.125,
      Phone = 14d,
      SmallTablet = 17.5,
      Tablet = 21.875
    });

    /// <summary>
    /// Also sets radio button column width, so changing it widens the first column of every radio
    /// grid.
    /// </summary>
    private static readonly double sectionTitleFontSize = SizingUtilities.WidthRatio * (new OnIdiomExtended<double>() {
      SmallPhone = 14d,
      Phone = 16d,
      SmallTablet = 20d,
      Tablet = 25d
    });

    private static readonly double sectionTitleMarginBottom = SizingUtilities.HeightRatio * (new OnIdiomExtended<double>() {
      SmallPhone = 8.75,
      Phone = 10d,
      SmallTablet = 12.5,
      Tablet = 15.625
    });

    private static readonly double sectionTitleMarginTop = SizingUtilities.HeightRatio * (new OnIdiomExtended<double>() {
      SmallPhone = 27.125,
      Phone = 31d,
      SmallTablet = 38.75,
      Tablet = 48.4375
    });

    #endregion const and var (static)

  }
}
