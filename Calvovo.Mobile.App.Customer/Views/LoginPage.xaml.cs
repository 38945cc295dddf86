/*
 * Code-behind for a login page that sizes its XAML elements from per-idiom design values scaled by
 * SizingUtilities.WidthRatio, then builds a disclaimer out of separate word labels. The
 * constructor creates the named elements, then sizes the logo, lettered logo footer, inputs,
 * buttons, icon and footer, and finally fills the wrap layout. OnAppearing later reworks the COVID
 * spacer and the footer's bottom margin when the display has a bottom safe-area inset. Two static
 * fields hold the shared horizontal margin that several of these steps use for their left and
 * right edges.
 */
using System;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
	public partial class LoginPage : ContentPage, IAdaptForIdiom
	{
		public LoginPage()
		{
			// Must run first: it creates logoImage, row1, wrapLayout and the other named elements,
			// and the two calls below would hit null references without them.
			InitializeComponent();
			AdaptForIdiom();
			// The tap bindings built here read BindingContext as their source at this moment,
			// during construction.
			BuildLoginDisclaimer();
		}

		public void AdaptForIdiom()
		{
			// The logo height is this fraction of its width. For example, a Phone width of 212 at
			// a ratio of 1 gives a height of about 67.43.
			var logoToWidthHeightRatio = 0.3180660377;
			var logoWidthTumbleweed = new OnIdiomExtended<double>
			{
				SmallPhone = 180,
				Phone = 212,
				SmallTablet = 269.45,
				Tablet = 359.25
			};

			// Update logo size to match design
			logoImage.WidthRequest = SizingUtilities.WidthRatio * logoWidthTumbleweed;
			// row1 is set to exactly the logo's height, so that row neither clips the image nor
			// leaves a gap below it.
			logoImage.HeightRequest = logoToWidthHeightRatio * logoImage.WidthRequest;
			row1.Height = logoImage.HeightRequest;

			var logoTextFontSize = new OnIdiomExtended<double>
			{
				SmallPhone = 17,
				Phone = 20,
				SmallTablet = 26,
				Tablet = 33
			};

			// Resize Logo Text to fit image
			logoTextGrid.ColumnSpacing = 0;
			// With zero column spacing and the grid as wide as the logo, the letter columns span
			// the logo's width.
			logoTextGrid.WidthRequest = logoImage.WidthRequest;

			// One Label goes in per character of the resource string, upper-cased, and
			// AddHorizontal puts each in the next column. For example, "ab c" gives four columns:
			// "A", "B", " " and "C", so spaces take a column too.
			foreach(var c in AppResources.Login_Label_LogoFooter)
			{
			    var icoLogoFooter = new Label
			    {
			        FontFamily = Fonts.OpenSansRegular,
			        FontSize = SizingUtilities.WidthRatio * logoTextFontSize,
			        HorizontalTextAlignment = TextAlignment.Center,
			        Text = c.ToString().ToUpperInvariant(),
			        TextColor = Colors.GreyishBlue
			    };
                
			    logoTextGrid.Children.AddHorizontal(icoLogoFooter);
			}

			logoTextGrid.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(0, SizingUtilities.WidthRatio * 3, 0, 0),
				Phone = new Thickness(0, SizingUtilities.WidthRatio * 7, 0, 0),
				SmallTablet = new Thickness(0, SizingUtilities.WidthRatio * 7, 0, 0),
				Tablet = new Thickness(0, SizingUtilities.WidthRatio * 14, 0, 0)
			};

			// Update form fields and buttons to match design
			usernameInput.Margin = new Thickness(CommonHorizontalMargin.Left, 0);
			// Only the password field gets top and bottom margins; the username field and login
			// button keep zero vertical margin.
			passwordInput.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(CommonHorizontalMargin.Left, 0, CommonHorizontalMargin.Left, SizingUtilities.WidthRatio * 17),
				Phone = new Thickness(CommonHorizontalMargin.Left, SizingUtilities.WidthRatio * 4, CommonHorizontalMargin.Left, SizingUtilities.WidthRatio * 20),
				SmallTablet = new Thickness(CommonHorizontalMargin.Left, SizingUtilities.WidthRatio * 6, CommonHorizontalMargin.Left, SizingUtilities.WidthRatio * 24),
				Tablet = new Thickness(CommonHorizontalMargin.Left, SizingUtilities.WidthRatio * 10, CommonHorizontalMargin.Left, SizingUtilities.WidthRatio * 38)
			};

			loginButton.Margin = new Thickness(CommonHorizontalMargin.Left, 0);
			
            var covidButtonSize = new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 16,
                SmallTablet = 18,
                Tablet = 27
            };

            // Hide COVID spacer by default, and show on applicable idioms
            covidSpacer.IsVisible = false;

            // Update COVID button to match login button
            covidButton.FontFamily = Fonts.OpenSansRegular;
            covidButton.FontSize = SizingUtilities.WidthRatio * covidButtonSize;
            // loginButton.Height is the laid-out height, and this line reads it during
            // construction, before any layout pass has run.
            covidButton.HeightRequest = loginButton.Height;
            covidButton.CornerRadius = 0;
            covidButton.BackgroundColor = Colors.CalvovoOrange;

			var icoLocalAuthSize = new OnIdiomExtended<double>
			{
				SmallPhone = 42,
				Phone = 50,
				SmallTablet = 63,
				Tablet = 85
			};

			// Update local auth image size to match design
			localAuthImage.HeightRequest = SizingUtilities.WidthRatio * icoLocalAuthSize;
			localAuthImage.WidthRequest = SizingUtilities.WidthRatio * icoLocalAuthSize;
			// The icon is square, and row9 is set to its side so the row matches the icon.
			row9.Height = localAuthImage.WidthRequest;

			var footerLabelContainerMargin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(SizingUtilities.WidthRatio * 15, 0, SizingUtilities.WidthRatio * 15, SizingUtilities.WidthRatio * 12.4),
				Phone = new Thickness(SizingUtilities.WidthRatio * 15, 0, SizingUtilities.WidthRatio * 15, SizingUtilities.WidthRatio * 15),
				SmallTablet = new Thickness(SizingUtilities.WidthRatio * 15, 0, SizingUtilities.WidthRatio * 15, SizingUtilities.WidthRatio * 25),
				Tablet = new Thickness(SizingUtilities.WidthRatio * 15, 0, SizingUtilities.WidthRatio * 15, SizingUtilities.WidthRatio * 30)
			};

			footerLabelContainer.Margin = footerLabelContainerMargin;

			var labelSpacing = new OnIdiomExtended<double>
			{
				SmallPhone = 6,
				Phone = 4,
				SmallTablet = 18,
				Tablet = 26
			};

			// Spacing comes from the idiom value scaled by WidthRatio. Phone (4) is tighter than
			// SmallPhone (6).
			footerLabelContainer.Spacing = SizingUtilities.WidthRatio * labelSpacing;

			var labelFontSize = new OnIdiomExtended<double>
			{
				SmallPhone = 11,
				Phone = 14,
				SmallTablet = 18,
				Tablet = 22
			};

			// Every child of footerLabelContainer is cast to Label, so adding any other view type
			// there throws InvalidCastException.
			foreach (var child in footerLabelContainer.Children)
			{
				((Label)child).FontSize = SizingUtilities.WidthRatio * labelFontSize;
			}
		}

		/// <summary>
		/// Runs on each appearance. The footer's bottom margin is replaced rather than added to, so
		/// repeated appearances don't make it grow.
		/// </summary>
		protected override void OnAppearing()
		{
			base.OnAppearing();

			// With no bottom inset, the spacer stays hidden as set in AdaptForIdiom and the
			// idiom-based footer margin stays as it is.
			if (CrossDisplay.SafeAreaInsetBottom > 0)
			{
				// The spacer shows only on the two phone idioms and only when the platform isn't
				// Android.
				var showOnIdiom = new OnIdiomExtended<bool>
				{
					SmallPhone = true,
					Phone = true,
					SmallTablet = false,
					Tablet = false
				};

				// Show COVID spacer only on non-Android phones
				covidSpacer.IsVisible = !Device.RuntimePlatform.Equals("Android") && showOnIdiom;

				// Thickness is a struct, so the code copies it, changes Bottom and assigns it
				// back. This replaces the idiom bottom margin: for example, an inset of 34 gives
				// 41.5.
				var footerMargin = footerLabelContainer.Margin;
				footerMargin.Bottom = 7.5 + CrossDisplay.SafeAreaInsetBottom;
				footerLabelContainer.Margin = footerMargin;
			}
		}

		/// <summary>
		/// Splits the disclaimer on single spaces and gives every word its own Label, so the wrap
		/// layout can break lines between words. Only tokens exactly equal to "{0}" or "{1}."
		/// become tappable links; a placeholder with other punctuation attached is shown as literal
		/// text.
		/// </summary>
		private void BuildLoginDisclaimer()
		{
			// Use a Wrap Layout for the disclaimer and do some magic to fit the links in the design
			// Need to do this since each sentence has links and Xamarin Forms does not do wrap labels and links
			wrapLayout.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(CommonHorizontalMargin.Left + 2, SizingUtilities.WidthRatio * 13, CommonHorizontalMargin.Left + 2, 0),
				Phone = new Thickness(CommonHorizontalMargin.Left + 2, SizingUtilities.WidthRatio * 18, CommonHorizontalMargin.Left + 2, 0),
				SmallTablet = new Thickness(CommonHorizontalMargin.Left + 2, SizingUtilities.WidthRatio * 28, CommonHorizontalMargin.Left + 2, 0),
				Tablet = new Thickness(CommonHorizontalMargin.Left + 2, SizingUtilities.WidthRatio * 36, CommonHorizontalMargin.Left + 2, 0)
		    };

			wrapLayout.Spacing = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
			{
				Phone = 2.5,
				SmallTablet = 4,
				Tablet = 5
			};
	
			var disclaimerWords = AppResources.Login_Label_LoginDisclaimer.Split(' ');
			var fontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
			{
				SmallPhone = 12,
				Phone = 14,
				SmallTablet = 18,
				Tablet = 22
			};

			// One Style object is shared by every word label.
			var blueLabelStyle = new Style(typeof(Label))
			{
				Setters =
				{
					new Setter { Property = Label.TextColorProperty, Value = Colors.PeacockBlue },
					new Setter { Property = Label.FontSizeProperty, Value = fontSize },
					new Setter { Property = Label.FontFamilyProperty, Value = Fonts.OpenSansRegular },
				}
			};

			foreach (var s in disclaimerWords)
			{
				var label = new Label
				{
					Style = blueLabelStyle
				};

				if (s.Equals("{0}"))
				{
					// Add navigation tap for Terms of Use
					var navTapGestureRecognizer = new TapGestureRecognizer();
					// A tap runs NavigateToKeyModalCommand with the parameter "TermsOfUsePage".
					navTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateToKeyModalCommand", source: BindingContext));
					navTapGestureRecognizer.CommandParameter = "TermsOfUsePage";
					label.AutomationId = "Login_Label_TermsOfUse";
					label.FontFamily = Fonts.OpenSansBold;
					label.GestureRecognizers.Add(navTapGestureRecognizer);
					label.Text = AppResources.TermsOfUse_Label_Title;
				}
				else if (s.Equals("{1}."))
				{
					// Add navigation tap for Privacy Notice
					var navTapGestureRecognizer = new TapGestureRecognizer();
					navTapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("NavigateToKeyModalCommand", source: BindingContext));
					navTapGestureRecognizer.CommandParameter = "PrivacyNoticePage";
					label.AutomationId = "Login_Label_PrivacyNotice";
					label.GestureRecognizers.Add(navTapGestureRecognizer);				    
                    // Two spans keep the title bold and the trailing period in the regular face.
                    // They copy the label's size and family, which the style supplies.
                    label.FormattedText = new FormattedString
                    {
                        Spans =
                        {
                            new Span
                            {
                                Text = AppResources.PrivacyNotice_Label_Title,
                                FontFamily = Fonts.OpenSansBold,
                                FontSize = label.FontSize
                            },
                            new Span
                            {
                                Text = ".",
                                FontFamily = label.FontFamily,
                                FontSize = label.FontSize
                            }
                        }
                    };
				}
				else
				{
					// Consecutive spaces in the resource make Split return empty strings, and each
					// of those becomes an empty label.
					label.Text = s;
				}
				wrapLayout.Children.Add(label);
			}
		}

		/// <summary>
		/// Static field initializers run in textual order, so this field must stay above
		/// CommonHorizontalMargin, which reads it. On tablet idioms the design margin is a quarter
		/// of the design width.
		/// </summary>
		private static readonly double CommonHorizontalDesignMargin = new OnIdiomExtended<double>
		{
			SmallPhone = 32,
			Phone = 40,
			SmallTablet = 0.25 * SizingUtilities.DesignWidth,
			Tablet = 0.25 * SizingUtilities.DesignWidth
		};

		/// <summary>
		/// Left and right get the scaled margin and top and bottom stay 0. For example, Phone gives
		/// 40 × WidthRatio on each side, and other code reuses just its Left value.
		/// </summary>
		private static readonly Thickness CommonHorizontalMargin = new Thickness(SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);
	}
}
