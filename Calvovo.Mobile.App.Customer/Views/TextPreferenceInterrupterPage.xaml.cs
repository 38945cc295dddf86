/*
 * Shows a two-panel page whose panels sit side by side in an AbsoluteLayout and slide horizontally
 * when the bound Index changes, so that the panel at that position fills the screen. The
 * constructor gathers the panel containers, applies idiom-specific sizing through AdaptForIdiom,
 * and only then binds Index, because AdaptPageContainers reads the container list and sets each
 * panel's starting offset. Fonts, styles and the three formatted status messages are static, built
 * once per type from the idiom and the width ratio, and shared by every instance. A volatile flag
 * keeps a new slide from starting while one is still running.
 */
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class TextPreferenceInterrupterPage : ContentPage, Abstractions.IAdaptForIdiom
    {
        /// <summary>
        /// Defaults to 0 and binds two-way; the change callback casts the bindable back to this
        /// page and calls IndexChanged, so every accepted change of Index starts a slide toward
        /// that panel.
        /// </summary>
        public static readonly BindableProperty IndexProperty = BindableProperty.Create("Index", typeof(int), typeof(TextPreferenceInterrupterPage), 0, BindingMode.TwoWay, propertyChanged: (bindable, oldvalue, newvalue) => ((TextPreferenceInterrupterPage)bindable).IndexChanged());

        public TextPreferenceInterrupterPage()
        {
            InitializeComponent();
            // The list order fixes each panel's index: page1Container is 0 and page2Container is
            // 1. It must be filled before AdaptForIdiom, because AdaptPageContainers loops over it
            // and would fail on a null list.
            pageContainers = new System.Collections.Generic.List<Layout>
            {
                page1Container,
                page2Container
            };
            AdaptForIdiom();
            // Binds Index to an "Index" member of the BindingContext. This runs after the panels
            // are positioned, so the first bound value slides from a known layout.
            this.SetBinding(IndexProperty, "Index");
            // Reserves twice the tab bar height at the bottom.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;
        }

        public int Index
        {
            get
            {
                return (int)GetValue(IndexProperty);
            }
            set
            {
                SetValue(IndexProperty, value);
            }
        }

        #region Page Adapter

        /// <summary>
        /// The idiom's value is multiplied by WidthRatio, so a Phone gets 14 × ratio. Because it is
        /// static, it is computed once at type initialisation and is not recomputed for later
        /// instances.
        /// </summary>
        private static readonly double _pageFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 12,
            Phone = 14,
            SmallTablet = 16,
            Tablet = 18
        };

        private static readonly double _questionFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 14,
            Phone = 16,
            SmallTablet = 18,
            Tablet = 20
        };

        private static readonly double _titleFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 32,
            Phone = 40,
            SmallTablet = 50,
            Tablet = 60
        };

        private static readonly double _statusFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 20,
            Phone = 27,
            SmallTablet = 33,
            Tablet = 40
        };

        /// <summary>
        /// Unlike the other static sizes, this one is not multiplied by WidthRatio, so status
        /// messages keep the same point size on every width within an idiom.
        /// </summary>
        private static readonly double _statusMessageFontSize = new OnIdiomExtended<double>
        {
            SmallPhone = 12,
            Phone = 14,
            SmallTablet = 16,
            Tablet = 20
        };

        /// <summary>
        /// Set just before an animation is committed and cleared in its finished callback;
        /// AnimateToIndex checks it to avoid overlapping slides.
        /// </summary>
        private volatile bool animationRunning;

        private readonly System.Collections.Generic.List<Layout> pageContainers;

        /// <summary>
        /// Left-aligns status text on phones and centres it on tablets; statusLabelStyle uses it.
        /// </summary>
        private static readonly TextAlignment _statusLabelAlignment = new OnIdiomExtended<TextAlignment>
        {
            SmallPhone = TextAlignment.Start,
            Phone = TextAlignment.Start,
            Tablet = TextAlignment.Center
        };

        /// <summary>
        /// Semibold first part followed by regular second part, both in Slate at the unscaled
        /// status message size; public and static, so one instance is shared by every page.
        /// </summary>
        public static readonly FormattedString FailureMessage = new FormattedString
        {
            Spans =
            {
                new Span
                {
                    FontFamily = Fonts.OpenSansSemiBold,
                    ForegroundColor = Colors.Slate,
                    FontSize = _statusMessageFontSize,
                    Text = AppResources.TextPreferencesInterrupter_Label_Message_FailurePart1
                },
                new Span
                {
                    FontFamily = Fonts.OpenSansRegular,
                    ForegroundColor = Colors.Slate,
                    FontSize = _statusMessageFontSize,
                    Text = AppResources.TextPreferencesInterrupter_Label_Message_FailurePart2
                }
            }
        };

        /// <summary>
        /// Single regular span, styled like the other status messages.
        /// </summary>
        public static readonly FormattedString OptOutSuccessMessage = new FormattedString
        {
            Spans =
            {
                new Span
                {
                    FontFamily = Fonts.OpenSansRegular,
                    ForegroundColor = Colors.Slate,
                    FontSize = _statusMessageFontSize,
                    Text = AppResources.TextPreferencesInterrupter_Label_Message_OptOutSuccess
                }
            }
        };

        /// <summary>
        /// Regular, semibold, regular spans, so only the middle resource string is emphasised.
        /// </summary>
        public static readonly FormattedString TextSuccessMessage = new FormattedString
        {
            Spans =
            {
                new Span
                {
                    FontFamily = Fonts.OpenSansRegular,
                    ForegroundColor = Colors.Slate,
                    FontSize = _statusMessageFontSize,
                    Text = AppResources.TextPreferencesInterrupter_Label_Message_SuccessPart1
                },
                new Span
                {
                    FontFamily = Fonts.OpenSansSemiBold,
                    ForegroundColor = Colors.Slate,
                    FontSize = _statusMessageFontSize,
                    Text = AppResources.TextPreferencesInterrupter_Label_Message_SuccessPart2
                },
                new Span
                {
                    FontFamily = Fonts.OpenSansRegular,
                    ForegroundColor = Colors.Slate,
                    FontSize = _statusMessageFontSize,
                    Text = AppResources.TextPreferencesInterrupter_Label_Message_SuccessPart3
                }
            }
        };

        /// <summary>
        /// Applied to statusLabel in AdaptPage2; it combines the width-scaled status size with the
        /// idiom-dependent alignment.
        /// </summary>
        private static readonly Style statusLabelStyle = new Style(typeof(CustomLabel))
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansSemiBold },
                new Setter { Property = Label.FontSizeProperty, Value = _statusFontSize },
                new Setter { Property = Label.TextColorProperty, Value = Colors.Cerulean },
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = _statusLabelAlignment }
            }
        };

        /// <summary>
        /// Used for the page 1 title: light weight, centred, scaled title size.
        /// </summary>
        private static readonly Style pageTitle = new Style(typeof(CustomLabel))
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansLight },
                new Setter { Property = Label.FontSizeProperty, Value = _titleFontSize },
                new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter { Property = Label.TextColorProperty, Value = Colors.Cerulean }
            }
        };

        /// <summary>
        /// Shared by the yes and no option labels.
        /// </summary>
        private static readonly Style textOptions = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansSemiBold },
                new Setter { Property = Label.FontSizeProperty, Value = _pageFontSize },
                new Setter { Property = Label.TextColorProperty, Value = Colors.Slate }
            }
        };

        /// <summary>
        /// Sizes the panel containers first, then each panel's contents, and finally pads all four
        /// sides for the device safe area.
        /// </summary>
        public void AdaptForIdiom()
        {
            AdaptPageContainers();
            AdaptPage1();
            AdaptPage2();
            CrossDisplay.AddSafeAreaPadding(this, left: true, right: true, top: true, bottom: true);
        }

        /// <summary>
        /// Sets margins, fonts and grid sizes for the first panel's question form. Several labels
        /// are rebuilt from the Text they already hold, so this must run after InitializeComponent.
        /// </summary>
        private void AdaptPage1()
        {
            page1ContainerStack.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(35, 20, 35, 0),
                Phone = new Thickness(40, 37, 40, 0),
                SmallTablet = new Thickness(SizingUtilities.WidthRatio * 163, 130, SizingUtilities.WidthRatio * 163, 0),
                Tablet = new Thickness(SizingUtilities.WidthRatio * 218, SizingUtilities.HeightRatio * 190, SizingUtilities.WidthRatio * 218, 0)
            };
            // The tablet margins scale horizontally by WidthRatio, and on Tablet vertically by
            // HeightRatio, while phone margins stay fixed.
            titleLabel.Style = pageTitle;
            titleLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 13),
                Phone = new Thickness(0, 0, 0, 13),
                SmallTablet = new Thickness(0, 0, 0, SizingUtilities.HeightRatio * 45),
                Tablet = new Thickness(0, 0, 0, SizingUtilities.HeightRatio * 60)
            };
            subtitleLabel.LineHeight = Styles.formDisplaySubTextLineHeight;
            subtitleLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 14,
                SmallTablet = 17,
                Tablet = 20
            };
            subtitleLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 15),
                Phone = new Thickness(0, 0, 0, 33),
                Tablet = new Thickness(0, 0, 0, 35)
            };
            questionLabel.LineHeight = Styles.formDisplaySubTextLineHeight;
            // Wraps the label's existing text in a Cerulean span and adds a red " *" span after it
            // to mark the question as required.
            questionLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        FontFamily = Fonts.OpenSansSemiBold,
                        ForegroundColor = Colors.Cerulean,
                        FontSize = _questionFontSize,
                        Text = questionLabel.Text
                    },
                    new Span
                    {
                        FontFamily = Fonts.OpenSansSemiBold,
                        ForegroundColor = Colors.Red,
                        FontSize = _questionFontSize,
                        Text = " *"
                    }
                }
            };
            questionLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 20, 12),
                Phone = new Thickness(0, 0, 20, 12),
                Tablet = new Thickness(0, 0, 30, 16)
            };
            // The spans above set their own size, so this label-level size only matters where a
            // span leaves it unset.
            questionLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 14,
                Phone = 16,
                SmallTablet = 18,
                Tablet = 20
            };
            noteLabel.LineHeight = Styles.formDisplaySubTextLineHeight;
            noteLabel.FontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 14,
                SmallTablet = 16,
                Tablet = 18
            };
            noteLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 13),
                Phone = new Thickness(0, 0, 0, 20),
                Tablet = new Thickness(0, 0, 0, 30)
            };
            yesLabel.LineHeight = Styles.formDisplaySubTextLineHeight;
            yesLabel.Style = textOptions;
            yesGrid.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 20),
                Phone = new Thickness(0, 0, 0, 24),
                Tablet = new Thickness(0, 0, 0, 30)
            };
            // Star widths split the row in the ratio 0.12 to 1, so the radio image column gets
            // about 0.12 / 1.12 ≈ 10.7% of the grid width.
            yesCol0.Width = new GridLength(0.12, GridUnitType.Star);
            yesCol1.Width = new GridLength(1, GridUnitType.Star);
            // Pins the first row of the yes grid to a fixed height of 20.
            yesRow0.Height = new GridLength(20);
            // One thickness is shared by both radio images and the phone number grid so that they
            // indent by the same amount.
            Thickness thickness = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(5, 0, 0, 0),
                Phone = new Thickness(5, 0, 0, 0),
                Tablet = new Thickness(15, 0, 0, 0)
            };
            yesRadioImage.Margin = thickness;
            noRadioImage.Margin = thickness;
            gridPhoneNumber.Margin = thickness;
            // Moves the phone entry up by its own label font size, for example a LabelFontSize of
            // 14 gives a TranslationY of -14.
            double labelFontSize = flePhoneNumber.LabelFontSize;
            flePhoneNumber.TranslationY = -labelFontSize;

            noLabel.LineHeight = Styles.formDisplaySubTextLineHeight;
            noLabel.Style = textOptions;
            noGrid.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 24),
                Phone = new Thickness(0, 0, 0, 31),
                Tablet = new Thickness(0, 0, 0, 40)
            };
            // Uses the same column ratio as the yes grid so that the two options line up.
            noCol0.Width = new GridLength(0.12, GridUnitType.Star);
            noCol1.Width = new GridLength(1, GridUnitType.Star);
            saveToContinueButton.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 24),
                Phone = new Thickness(0, 0, 0, 19),
                SmallTablet = new Thickness(SizingUtilities.WidthRatio * 50, 0, SizingUtilities.WidthRatio * 50, 25),
                Tablet = new Thickness(SizingUtilities.WidthRatio * 75, 0, SizingUtilities.WidthRatio * 75, SizingUtilities.HeightRatio * 44)
            };
            // Puts a red "* " before the label's own text, which is shown in BayouxBlue, matching
            // the asterisk on the question.
            requiredLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span
                    {
                        FontFamily = Fonts.OpenSansRegular,
                        ForegroundColor = Colors.Red,
                        FontSize = _pageFontSize,
                        Text = "* "
                    },
                    new Span
                    {
                        FontFamily = Fonts.OpenSansRegular,
                        ForegroundColor = Colors.BayouxBlue,
                        FontSize = _pageFontSize,
                        Text = requiredLabel.Text
                    }
                }
            };
            // Fixed at 14 and not scaled; the spans carry the scaled page font size.
            requiredLabel.FontSize = 14;
            requiredLabel.HorizontalTextAlignment = TextAlignment.Center;
        }

        /// <summary>
        /// Sizes the second panel, which shows a success image, a status heading, a message and a
        /// continue button.
        /// </summary>
        private void AdaptPage2()
        {
            page2Container.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(40, 50, 40, 0),
                Phone = new Thickness(40, 77, 40, 0),
                SmallTablet = new Thickness(SizingUtilities.WidthRatio * 150, 110, SizingUtilities.WidthRatio * 150, 0),
                Tablet = new Thickness(SizingUtilities.WidthRatio * 218, SizingUtilities.HeightRatio * 170, SizingUtilities.WidthRatio * 218, 0)
            };
            successImage.WidthRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 130,
                Phone = 160,
                SmallTablet = 207,
                Tablet = SizingUtilities.WidthRatio * 276
            };
            // Copies the width into the height so the image stays square.
            successImage.HeightRequest = successImage.WidthRequest;
            statusLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 30, 0, 0),
                Phone = new Thickness(0, 36, 0, 0),
                SmallTablet = new Thickness(0, 77, 0, 0),
                Tablet = new Thickness(0, 77, 0, 0)
            };
            statusLabel.Style = statusLabelStyle;
            messageLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 25, 0, 0),
                Phone = new Thickness(0, 32, 0, 0),
                Tablet = new Thickness(0, 41, 0, 0)
            };
            messageLabel.LineHeight = Styles.formDisplaySubTextLineHeight;
            // On tablets the bottom margin scales with HeightRatio, for example 350 × ratio on
            // Tablet.
            continueButton.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 47),
                Phone = new Thickness(0, 0, 0, 67),
                SmallTablet = new Thickness(SizingUtilities.WidthRatio * 50, 0, SizingUtilities.WidthRatio * 50, SizingUtilities.HeightRatio * 260),
                Tablet = new Thickness(SizingUtilities.WidthRatio * 75, 0, SizingUtilities.WidthRatio * 75, SizingUtilities.HeightRatio * 350)
            };
        }

        /// <summary>
        /// Stretches each panel over the whole AbsoluteLayout using proportional bounds (0, 0, 1,
        /// 1) with all flags, then shifts it right by its index times the screen width. Panel 0
        /// starts at 0 and panel 1 starts one screen to the right, off-screen.
        /// </summary>
        private void AdaptPageContainers()
        {
            for (int index = 0; index < pageContainers.Count; index++)
            {
                Layout pageContainer = pageContainers[index];
                // BatchBegin and BatchCommit group the translation and bounds changes into one
                // layout update.
                pageContainer.BatchBegin();
                pageContainer.TranslationX = CrossDisplay.ScreenWidth * index;
                AbsoluteLayout.SetLayoutBounds(pageContainer, new Rectangle(0d, 0d, 1d, 1d));
                AbsoluteLayout.SetLayoutFlags(pageContainer, AbsoluteLayoutFlags.All);
                pageContainer.BatchCommit();
            }
        }

        /// <summary>
        /// Moves every panel to ScreenWidth × (itemIndex − index). For example, with a width of 375
        /// and index 1, panel 0 goes to −375 and panel 1 goes to 0; index 0 brings them back to 0
        /// and 375. A request made while a slide is running is dropped rather than queued.
        /// </summary>
        private void AnimateToIndex(int index)
        {
            if (!animationRunning)
            {
                Animation animation = new Animation();

                for (int itemIndex = 0; itemIndex < pageContainers.Count; itemIndex++)
                {
                    int destination = CrossDisplay.ScreenWidth * (itemIndex - index);
                    Layout pageContainer = pageContainers[itemIndex];
                    // Each child animation covers the whole 0 to 1 span and starts from the
                    // panel's current TranslationX, so all panels move together and continue from
                    // wherever they are.
                    animation.Add(0, 1, new Animation(tx => pageContainer.TranslationX = tx, pageContainer.TranslationX, destination));
                }

                // Raised before Commit so that a change made during the slide sees the flag
                // already set.
                animationRunning = true;

                // Runs under the name "Translations" on this page, ticking every 16 ms for 250 ms;
                // the finished callback clears the flag so later Index changes can animate again.
                animation.Commit(this, "Translations", 16, 250, finished: (d, b) =>
                {
                    animationRunning = false;
                });
            }
        }

        /// <summary>
        /// Called from the IndexProperty change callback with the new value already stored, so
        /// Index reads the target.
        /// </summary>
        private void IndexChanged()
        {
            AnimateToIndex(Index);
        }

        #endregion Page Adapter
    }
}
