/*
 * Builds one shared set of Xamarin.Forms styles and layout numbers for the customer app, with most
 * values chosen per device idiom (small phone, phone, small tablet, tablet) through
 * OnIdiomExtended. Many values are then multiplied by SizingUtilities.WidthRatio or taken as a
 * fraction of the CrossDisplay screen size. The private fields in the Values region feed the
 * setters in the Styles region, and several of them feed more than one style, so one edit there
 * changes every style that reads it. All fields are static readonly and run once, top to bottom,
 * during static initialization, so a field must be declared above any field that reads it.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.IServices.Common.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
	/// <summary>
	/// Every member is static readonly, so each Style and number is a single shared instance. Each
	/// one is computed once when the class is first touched. Screen sizes and ratios read at that
	/// moment are fixed for the life of the process.
	/// </summary>
	internal static class Styles
	{
		#region Values

		/// <summary>
		/// Small phone and small tablet get square corners, which goes with their full-width button
		/// below. Phone and tablet get a radius of 6, the same fixed radius that primaryButton
		/// uses.
		/// </summary>
		private static readonly int _blockingScreenButtonCornerRadius = new OnIdiomExtended<int>
		{
			SmallPhone = 0,
			Phone = 6,
			SmallTablet = 0,
			Tablet = 6,
		};
		/// <summary>
		/// The bottom margin is a fraction of the screen height. For example, a phone whose
		/// ScreenHeight is 800 gets 0.04 × 800 = 32 below the button. The small idioms get no
		/// margin. _blockingScreenScrollViewHeight subtracts this margin's VerticalThickness, so a
		/// larger top or bottom margin here directly shortens that scroll view.
		/// </summary>
		private static readonly Thickness _blockingScreenButtonMargin = new OnIdiomExtended<Thickness>
		{
			SmallPhone = new Thickness(0, 0, 0, 0),
			Phone = new Thickness(0, 0, 0, 0.04 * CrossDisplay.ScreenHeight),
			SmallTablet = new Thickness(0, 0, 0, 0),
			Tablet = new Thickness(0, 0, 0, 0.08 * CrossDisplay.ScreenHeight),
		};
		/// <summary>
		/// On small phone and small tablet the button spans the whole screen width. On phone and
		/// tablet it is a centred fraction of it: a ScreenWidth of 375 gives 0.83 × 375 = 311.25,
		/// and a tablet at 768 gives 0.61 × 768 = 468.48.
		/// </summary>
		private static readonly double _blockingScreenButtonWidth = new OnIdiomExtended<double>
		{
			SmallPhone = CrossDisplay.ScreenWidth,
			Phone = 0.83 * CrossDisplay.ScreenWidth,
			SmallTablet = CrossDisplay.ScreenWidth,
			Tablet = 0.61 * CrossDisplay.ScreenWidth,
		};
		/// <summary>
		/// On phone and tablet this width uses the same fraction as _blockingScreenButtonWidth, so
		/// the content column and the button share edges. Only SmallPhone, Phone and Tablet entries
		/// are given.
		/// </summary>
		private static readonly double _blockingScreenContentContainerWidth = new OnIdiomExtended<double>
		{
			SmallPhone = 0.84 * CrossDisplay.ScreenWidth,
			Phone = 0.83 * CrossDisplay.ScreenWidth,
			Tablet = 0.61 * CrossDisplay.ScreenWidth
		};
		/// <summary>
		/// The result is used as both the width and the height of blockingScreenImage, which keeps
		/// the image box square. With DesignHeight 640 and WidthRatio 1, a phone gets 0.27 × 640 =
		/// 172.8. A small phone at the same ratio gets 0.22 × 640 = 140.8.
		/// </summary>
		private static readonly double _blockingScreenImageSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
		{
			// The idiom entries here are fractions of the design height, and the whole selection
			// is then multiplied by WidthRatio. The final size therefore follows the width ratio
			// even though it starts from a height.
			SmallPhone = 0.22 * SizingUtilities.DesignHeight,
			Phone = 0.27 * SizingUtilities.DesignHeight,
			SmallTablet = 0.27 * SizingUtilities.DesignHeight,
			Tablet = 0.27 * SizingUtilities.DesignHeight,
		};
		/// <summary>
		/// The four-argument Thickness is ordered left, top, right, bottom, so only the space above
		/// and below the title changes. These are fixed units and are not scaled by any ratio.
		/// </summary>
		private static readonly Thickness _blockingScreenTitleMargin = new OnIdiomExtended<Thickness>
		{
			SmallPhone = new Thickness(0, 32, 0, 9),
			Phone = new Thickness(0, 37, 0, 18),
			SmallTablet = new Thickness(0, 64, 0, 32),
			Tablet = new Thickness(0, 75, 0, 36),
		};
		/// <summary>
		/// Only the top offset of the drop-down arrow varies, and it grows with the idiom so it
		/// stays in step with the larger scale set below.
		/// </summary>
		private static readonly Thickness _dropDownArrowMargin = new OnIdiomExtended<Thickness>
		{
			SmallPhone = new Thickness(0, 23.6, 0, 0),
			Phone = new Thickness(0, 23.6, 0, 0),
			SmallTablet = new Thickness(0, 30.7, 0, 0),
			Tablet = new Thickness(0, 37.7, 0, 0),
		};
		/// <summary>
		/// The scale factor enlarges or shrinks the arrow image around its own centre, from 0.8 on
		/// small phones to 1.5 on tablets, without changing the space the layout gives it.
		/// </summary>
		private static readonly double _dropDownArrowScale = new OnIdiomExtended<double>
		{
			SmallPhone = 0.8,
			Phone = 1.2,
			SmallTablet = 1.3,
			Tablet = 1.5,
		};

        /// <summary>
        /// Only the tablet entry is multiplied by WidthRatio; the other idioms use fixed sizes. For
        /// example, a WidthRatio of 1.2 gives 19 × 1.2 = 22.8 on a tablet.
        /// </summary>
        private static readonly double _viewPaymentsListViewFontSize = new OnIdiomExtended<double>
        {
            SmallPhone = 11,
            Phone = 13,
            SmallTablet = 15,
            Tablet = 19 * SizingUtilities.WidthRatio,
        };
		/// <summary>
		/// This size is read by pageTitle, by blockingScreenTitle and, multiplied by 1.2, by
		/// displayableFileExtension. A phone with WidthRatio 1 gets 27, and the file-extension
		/// label then gets 32.4.
		/// </summary>
		private static readonly double _pageTitleFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
			// These entries are design sizes; the multiplication by WidthRatio above turns them
			// into the final font size.
			SmallPhone = 22,
            Phone = 27,
            SmallTablet = 40,
            Tablet = 54
		};
		/// <summary>
		/// This size is shared by blockingScreenMessage and pageSubTitle, so changing it resizes
		/// both.
		/// </summary>
		private static readonly double _pageSubTitleFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
			// A tablet with WidthRatio 1.5 ends up at 20 × 1.5 = 30.
			SmallPhone = 13,
            Phone = 14,
            SmallTablet = 18,
            Tablet = 20
		}; 
        /// <summary>
        /// The two-argument Thickness sets left and right to the first value and top and bottom to
        /// the second, so this is horizontal padding only. A tablet 768 wide gets 0.165 × 768 =
        /// 126.72 on each side. Only SmallPhone, Phone and Tablet are given.
        /// </summary>
        private static readonly Thickness _gridStyle = new OnIdiomExtended<Thickness> 
        {
			SmallPhone = new Thickness(31,0),
			Phone = new Thickness(28.5,0),
			Tablet = new Thickness(0.165 * CrossDisplay.ScreenWidth,0),
		};

        /// <summary>
        /// footerButton reads this size. Its numbers are kept apart from _primaryButtonFontSize and
        /// already differ on phone and tablet.
        /// </summary>
        private static readonly double _footerButtonFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            // Small phone and phone share 14 before scaling.
            SmallPhone = 14,
            Phone = 14,
            SmallTablet = 17.5,
            Tablet = 20
        };
        /// <summary>
        /// These entries have the same numbers as _primaryButtonHeight, but they sit in a separate
        /// field, so editing one does not move the other.
        /// </summary>
        private static readonly double _footerButtonHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            // With WidthRatio 1.2 a phone footer is 53 × 1.2 = 63.6 high.
            SmallPhone = 45,
            Phone = 53,
            SmallTablet = 67,
            Tablet = 90,
        };

        /// <summary>
        /// Phone sizes are fixed, while the tablet size follows the screen width. For example, a
        /// ScreenWidth of 1024 gives 0.02734375 × 1024 = 28. No WidthRatio factor is applied.
        /// </summary>
        private static readonly double _formTitleFontSize = new OnIdiomExtended<double>
        {
            SmallPhone = 18,
            Phone = 18,
            Tablet = 0.02734375 * CrossDisplay.ScreenWidth
        };
		/// <summary>
		/// These are fixed sizes with no WidthRatio factor, so on a given idiom they do not follow
		/// screen width.
		/// </summary>
		private static readonly double _formDisplayNameTitleFontSize = new OnIdiomExtended<double>
		{
			SmallPhone = 15,
			Phone = 20,
			Tablet = 22
		};
        /// <summary>
        /// This size is shared by formDisplaySubText, formDisplayDisclaimer and fileSize.
        /// </summary>
        private static readonly double _formSubTitleFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            // A phone with WidthRatio 1 gets 14.
            SmallPhone = 13,
            Phone = 14,
            SmallTablet = 17,
            Tablet = 19
        };
		/// <summary>
		/// This size is shared by primaryButton, secondaryButton and blockingScreenButton, so the
		/// three kinds of button keep the same text size.
		/// </summary>
		private static readonly double _primaryButtonFontSize = SizingUtilities.WidthRatio *new OnIdiomExtended<double>
		{
			// A tablet with WidthRatio 1.5 gets 29 × 1.5 = 43.5.
			SmallPhone = 15,
			Phone = 18,
			SmallTablet = 21,
			Tablet = 29
		};
        /// <summary>
        /// This height is shared by primaryButton, secondaryButton and blockingScreenButton, and it
        /// is subtracted in _blockingScreenScrollViewHeight. Its declaration must stay above that
        /// field.
        /// </summary>
        private static readonly double _primaryButtonHeight = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            // A phone with WidthRatio 1 gets 53.
            SmallPhone = 45,
            Phone = 53,
            SmallTablet = 67,
            Tablet = 90,
        };
        /// <summary>
        /// The scroll view gets the screen height minus the blocking-screen button and its vertical
        /// margin. For example, on a phone with ScreenHeight 800 and WidthRatio 1 the result is 800
        /// − 53 − 32 = 715. Static fields initialize in textual order, so moving this above either
        /// input field would read a default of zero. The subtraction would then silently give a
        /// taller scroll view.
        /// </summary>
        private static readonly double _blockingScreenScrollViewHeight = CrossDisplay.ScreenHeight - _primaryButtonHeight - _blockingScreenButtonMargin.VerticalThickness;
        /// <summary>
        /// This size is used for the typed text of textInput and textEditor and for inputLabel.
        /// </summary>
        private static readonly double _textInputFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            // A phone with WidthRatio 1 gets 16.
            SmallPhone = 14,
            Phone = 16,
            SmallTablet = 20,
            Tablet = 25
        };
        /// <summary>
        /// This size is used for the floating labels of textInput and textEditor and for
        /// authRequiredFields.
        /// </summary>
        private static readonly double _textInputLabelFontSize = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            // Small phone and phone share 12 before scaling.
            SmallPhone = 12,
            Phone = 12,
            SmallTablet = 17,
            Tablet = 20
        };
        /// <summary>
        /// These are image file names for the "hidden" state of the secure-text toggle. Tablets use
        /// the separate "big" image, and only textInput sets it; textEditor does not.
        /// </summary>
        private static readonly string _textInputHiddenIcon = new OnIdiomExtended<string>
        {
            SmallPhone = "invisibility.png",
            Phone = "invisibility.png",
            Tablet = "invisibilitybig.png",
        };
        /// <summary>
        /// This is the "visible" counterpart of _textInputHiddenIcon, chosen per idiom in the same
        /// way.
        /// </summary>
        private static readonly string _textInputVisibleIcon = new OnIdiomExtended<string>
        {
            SmallPhone = "visibility.png",
            Phone = "visibility.png",
            Tablet = "visibilitybig.png",
        };
        /// <summary>
        /// Only Phone and Tablet entries are given, and they are fixed sizes with no WidthRatio
        /// factor.
        /// </summary>
        private static readonly double _textInputRemainingFontSize = new OnIdiomExtended<double>
        {
   	       Phone = 12,
            Tablet = 15
        };
        /// <summary>
        /// This is the gap between the typed text and the underline. It is zero on phones and grows
        /// on tablets.
        /// </summary>
        private static readonly double _textInputSpaceBelowInput = new OnIdiomExtended<double>
        {
            SmallPhone = 0,
            Phone = 0,
            SmallTablet = 3,
            Tablet = 5,
        };
        /// <summary>
        /// This is the gap below the underline, set per idiom. textInput and textEditor share it,
        /// so the two controls keep the same vertical rhythm.
        /// </summary>
        private static readonly double _textInputSpaceBelowInputLine = new OnIdiomExtended<double>
        {
            SmallPhone = 2,
            Phone = 2,
            SmallTablet = 3,
            Tablet = 5,
        };

		#endregion
		
		#region Styles

        /// <summary>
        /// An italic red label at the text-input label size.
        /// </summary>
        public static readonly Style authRequiredFields = new Style(typeof(Xamarin.Forms.Label))
		{
			Setters = 
			{
                new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansItalic },
                new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _textInputLabelFontSize },
                new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
                new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Reddish },
			}
		};
		/// <summary>
		/// Clears the background, border and corner radius of a CustomButton, so only its white
		/// text is drawn.
		/// </summary>
		public static readonly Style transparentButton = new Style(typeof(CustomButton))
		{
			Setters = 
			{
				new Setter { Property = VisualElement.BackgroundColorProperty, Value = Xamarin.Forms.Color.Transparent },
                new Setter { Property = Button.BorderColorProperty, Value = Xamarin.Forms.Color.Transparent},
                new Setter { Property = Button.BorderWidthProperty, Value = 0 },
                new Setter { Property = Button.CornerRadiusProperty, Value = 0 },
                new Setter { Property = Button.TextColorProperty, Value = Color.White },
			}
		};
			
			/// <summary>
			/// This style shares its font, gradient and height with primaryButton. It adds the
			/// idiom-specific width, corner radius and bottom margin, and it centres the button
			/// horizontally and pins it to the end of its container. On small idioms that means a
			/// square, edge-to-edge button at the bottom.
			/// </summary>
			public static readonly Style blockingScreenButton = new Style(typeof(CustomButton))
		{
			Setters = 
			{
                new Setter { Property = Button.BorderWidthProperty, Value = 0 },
                new Setter { Property = Button.CornerRadiusProperty, Value = _blockingScreenButtonCornerRadius },
				new Setter { Property = Button.FontSizeProperty, Value = _primaryButtonFontSize },
				new Setter { Property = Button.FontFamilyProperty, Value = Fonts.OpenSansSemiBold },
                new Setter { Property = CustomButton.GradientDirectionProperty, Value = GradientOrientation.LeftRight },
                new Setter { Property = CustomButton.GradientStartColorProperty, Value = Colors.WindowsBlue },
                new Setter { Property = CustomButton.GradientEndColorProperty, Value = Colors.Cerulean },
				new Setter { Property = VisualElement.HeightRequestProperty, Value = _primaryButtonHeight},
                new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center},
				new Setter { Property = View.MarginProperty, Value = _blockingScreenButtonMargin},
				new Setter { Property = Button.TextColorProperty, Value = Xamarin.Forms.Color.White},
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.End},
                new Setter { Property = VisualElement.WidthRequestProperty, Value = _blockingScreenButtonWidth},
			}
		};
		/// <summary>
		/// A centred, gap-free stack whose width is _blockingScreenContentContainerWidth. Its
		/// children are laid out within the same column width as the blocking-screen button on
		/// phone and tablet.
		/// </summary>
		public static readonly Style blockingScreenContentContainer = new Style(typeof(StackLayout))
		{
			Setters = 
			{
				new Setter { Property = VisualElement.WidthRequestProperty, Value = _blockingScreenContentContainerWidth },
				new Setter { Property = StackLayout.SpacingProperty, Value = 0 },
				new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
			}
		};
		/// <summary>
		/// The same value is used for the width and the height request. AspectFit then scales the
		/// picture to fit inside that square without cropping.
		/// </summary>
		public static readonly Style blockingScreenImage = new Style(typeof(Image))
		{
			Setters = 
			{
                new Setter { Property = Image.AspectProperty, Value = Aspect.AspectFit },
				new Setter { Property = VisualElement.HeightRequestProperty, Value = _blockingScreenImageSize },
				new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
				new Setter { Property = VisualElement.WidthRequestProperty, Value = _blockingScreenImageSize }
			}
		};
		/// <summary>
		/// Message text uses the page-subtitle size, is aligned to the start and is coloured Slate.
		/// </summary>
		public static readonly Style blockingScreenMessage = new Style(typeof(Xamarin.Forms.Label))
		{
			Setters = 
			{
				new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansRegular },
				new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _pageSubTitleFontSize },
				new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start },
				new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Slate }
			}
		};
		/// <summary>
		/// The height is fixed from _blockingScreenScrollViewHeight at class initialization, which
		/// leaves room below for the button and its margin.
		/// </summary>
		public static readonly Style blockingScreenScrollView = new Style(typeof(ScrollView))
		{
			Setters =
			{
				new Setter { Property = VisualElement.HeightRequestProperty, Value = _blockingScreenScrollViewHeight }
			}
		};
		/// <summary>
		/// Centred title text at the page-title size, with the idiom-specific vertical margins from
		/// _blockingScreenTitleMargin.
		/// </summary>
		public static readonly Style blockingScreenTitle = new Style(typeof(Xamarin.Forms.Label))
		{
			Setters = 
			{
				new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansLight },
				new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _pageTitleFontSize },
				new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
				new Setter { Property = View.MarginProperty, Value = _blockingScreenTitleMargin },
				new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Slate }
			}
		};
		/// <summary>
		/// This style sets only scale and a top margin. It does not choose the arrow image, so the
		/// image comes from wherever the style is used.
		/// </summary>
		public static readonly Style dropDownArrowStyle = new Style(typeof(Image))
		{
			Setters = 
			{
				new Setter { Property = VisualElement.ScaleProperty, Value = _dropDownArrowScale },
				new Setter { Property = View.MarginProperty, Value = _dropDownArrowMargin }
			}
		};
		/// <summary>
		/// A public number rather than a Style, taken as a fraction of the screen height. For
		/// example, a tablet with ScreenHeight 1024 gets 0.09 × 1024 = 92.16. Only SmallPhone,
		/// Phone and Tablet entries are given.
		/// </summary>
		public static readonly double blockingScreenTopSpacerHeight = new OnIdiomExtended<double>
        {
            SmallPhone = 0.06 * CrossDisplay.ScreenHeight,
            Phone = 0.07 * CrossDisplay.ScreenHeight,
            Tablet = 0.09 * CrossDisplay.ScreenHeight,
        };

        /// <summary>
        /// This sets the border colour and the shadow offsets, blur and elevation for
        /// CustomDropShadow. The offsets are float literals; quickLinkDropShadow uses a different
        /// set of values for the same properties.
        /// </summary>
        public static readonly Style dropShadow = new Style(typeof(CustomDropShadow))
        {
            Setters =
            {
                new Setter { Property = Frame.BorderColorProperty, Value = Colors.CalvovoSkyLight5 },
                new Setter { Property = CustomDropShadow.ShadowHeightOffsetProperty, Value = -2.0f },
                new Setter { Property = CustomDropShadow.ShadowWidthOffsetProperty, Value = 12.0f },
                new Setter { Property = CustomDropShadow.ShadowBlurProperty, Value = 15.0f },
                new Setter { Property = CustomDropShadow.CardElevationProperty, Value = 30.0f },
            }
        };
        /// <summary>
        /// This style is shaped like primaryButton, with a different gradient pair, square corners
        /// and its own height and font size from the footer fields.
        /// </summary>
        public static readonly Style footerButton = new Style(typeof(CustomButton))
        {
            Setters =
            {
                new Setter { Property = Button.BorderWidthProperty, Value = 0 },
                new Setter { Property = Button.CornerRadiusProperty, Value = 0 },
                new Setter { Property = Button.FontSizeProperty, Value = _footerButtonFontSize },
                new Setter { Property = Button.FontFamilyProperty, Value = Fonts.OpenSansSemiBold },
                new Setter { Property = CustomButton.GradientDirectionProperty, Value = GradientOrientation.LeftRight },
                new Setter { Property = CustomButton.GradientStartColorProperty, Value = Colors.CalvovoSkyLight1 },
                new Setter { Property = CustomButton.GradientEndColorProperty, Value = Colors.DirectoireBlue },
                new Setter { Property = VisualElement.HeightRequestProperty, Value = _footerButtonHeight},
                new Setter { Property = Button.TextColorProperty, Value = Color.White},
            }
        };
        /// <summary>
        /// The tablet font size follows the screen width, while phones use a fixed 18.
        /// </summary>
        public static readonly Style formDisplayTitle = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter {Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Slate},
                new Setter {Property = Xamarin.Forms.Label.FontSizeProperty, Value = _formTitleFontSize},
                new Setter {Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansSemiBold},
            }
        };
        /// <summary>
        /// A Cerulean label with its own fixed idiom sizes, which are not scaled by WidthRatio.
        /// </summary>
        public static readonly Style formsDisplayName = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter {Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Cerulean},
                new Setter {Property = Xamarin.Forms.Label.FontSizeProperty, Value = _formDisplayNameTitleFontSize},
                new Setter {Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansRegular}
            }
        };
		/// <summary>
		/// Applies the horizontal-only padding from _gridStyle to a Grid.
		/// </summary>
		public static readonly Style gridStyle = new Style(typeof(Grid))
		{
			Setters =
			{
				new Setter {Property = Layout.PaddingProperty, Value = _gridStyle}
			}
		};
        /// <summary>
        /// Start-aligned Slate text at the form-subtitle size. formDisplayDisclaimer differs only
        /// in its italic font.
        /// </summary>
        public static readonly Style formDisplaySubText = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter {Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Slate},
                new Setter {Property = Xamarin.Forms.Label.FontSizeProperty, Value = _formSubTitleFontSize},
                new Setter {Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansRegular},
                new Setter {Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start}
            }
        };
		/// <summary>
		/// A public number chosen first by platform and then by idiom. The Android values are near
		/// 1.2, while the iOS values are 5 and 7, so the two platforms are tuned separately.
		/// Changing one list does not tell you what the other should be.
		/// </summary>
		public static readonly double formDisplaySubTextLineHeight = new OnPlatform<double>
        {
			Platforms = {
				new On {
					// Only Android and iOS have entries here.
					Platform = new List<string> { Device.Android },
					Value = new OnIdiomExtended<double>
					{
						SmallPhone = 1.2,
						Phone = 1.25,
						Tablet = 1.27
					}
				},
				new On{
					Platform = new List<string> { Device.iOS },
					Value = new OnIdiomExtended<double>
					{
						SmallPhone = 5,
						Phone = 5,
						Tablet = 7
					}
				}
			}	
        };
        /// <summary>
        /// This has the same colour, size and alignment as formDisplaySubText, but in italic.
        /// </summary>
        public static readonly Style formDisplayDisclaimer = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter {Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Slate},
                new Setter {Property = Xamarin.Forms.Label.FontSizeProperty, Value = _formSubTitleFontSize},
                new Setter {Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansItalic},
                new Setter {Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Start}
            }
        };
        /// <summary>
        /// Label text that matches the typed-input size and the Cerulean label colour of the text
        /// inputs.
        /// </summary>
        public static readonly Style inputLabel = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansRegular },
                new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _textInputFontSize },
                new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Cerulean },
            }
        };
        /// <summary>
        /// The font size table is written inline in this setter rather than as a Values field. It
        /// gives only Phone, SmallTablet and Tablet entries, and none of them is scaled by
        /// WidthRatio.
        /// </summary>
        public static readonly Style pageHeaderText = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Slate },
                new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = new OnIdiomExtended<double>
				{
					Phone = 14,
					SmallTablet = 16,
					Tablet = 18
				}
                },
                new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansSemiBold},
                new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center },
                new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
            }
        };
        /// <summary>
        /// A fixed 16 font size used on every idiom, centred horizontally, with the text centred
        /// vertically.
        /// </summary>
        public static readonly Style pageHeaderButtonLabels = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters = 
            {
				new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Cerulean },
                new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = 16 },
                new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansSemiBold },
                new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.Center },
                new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center },
            }
        };
        /// <summary>
        /// A Slate label at the shared page-subtitle size.
        /// </summary>
        public static readonly Style pageSubTitle = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansRegular },
                new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _pageSubTitleFontSize },
                new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Slate }
            }
        };
        /// <summary>
        /// A Slate label in the light font at the shared page-title size.
        /// </summary>
        public static readonly Style pageTitle = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansLight },
                new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _pageTitleFontSize },
                new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Slate }
            }
        };
        /// <summary>
        /// Bold text at 1.2 times the page-title size. With WidthRatio 1.5 on a phone that is 27 ×
        /// 1.5 × 1.2 = 48.6.
        /// </summary>
        public static readonly Style displayableFileExtension = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansLight },
                new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _pageTitleFontSize * 1.2 },
                new Setter { Property = Xamarin.Forms.Label.FontAttributesProperty, Value = FontAttributes.Bold },
                new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Slate },
			}
		};
		/// <summary>
		/// Bold text at the form-subtitle size, coloured CalvovoBlueLight1.
		/// </summary>
		public static readonly Style fileSize = new Style(typeof(Xamarin.Forms.Label))
			{
				Setters =
				{
					new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.CalvovoBlueLight1 },
					new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _formSubTitleFontSize },
					new Setter { Property = Xamarin.Forms.Label.FontAttributesProperty, Value = FontAttributes.Bold },
					new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansRegular },
				}
			};
        /// <summary>
        /// This style shares its font size and height with secondaryButton and
        /// blockingScreenButton, and uses a fixed corner radius of 6 on every idiom.
        /// </summary>
        public static readonly Style primaryButton = new Style(typeof(CustomButton))
		{
			Setters =
			{
				new Setter { Property = Button.BorderWidthProperty, Value = 0 },
				new Setter { Property = Button.CornerRadiusProperty, Value = 6 },
				new Setter { Property = Button.FontSizeProperty, Value = _primaryButtonFontSize },
				new Setter { Property = Button.FontFamilyProperty, Value = Fonts.OpenSansSemiBold },
				new Setter { Property = CustomButton.GradientDirectionProperty, Value = GradientOrientation.LeftRight },
				new Setter { Property = CustomButton.GradientStartColorProperty, Value = Colors.WindowsBlue },
				new Setter { Property = CustomButton.GradientEndColorProperty, Value = Colors.Cerulean },
				new Setter { Property = VisualElement.HeightRequestProperty, Value = _primaryButtonHeight},
				new Setter { Property = Button.TextColorProperty, Value = Color.White},
			}
		};
        /// <summary>
        /// A white, unpadded card with a 6-unit corner radius. Its shadow is smaller than
        /// dropShadow's, and it also sets ShadowOpacity.
        /// </summary>
        public static readonly Style quickLinkDropShadow = new Style(typeof(CustomDropShadow))
        {
            Setters =
            {
                new Setter { Property = Frame.CornerRadiusProperty, Value = (6.0f)},
                new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White},
                new Setter { Property = Layout.PaddingProperty, Value = new Thickness(0, 0, 0, 0)},
                new Setter { Property = CustomDropShadow.ShadowHeightOffsetProperty, Value = 0.0f },
                new Setter { Property = CustomDropShadow.ShadowWidthOffsetProperty, Value = 2.0f },
                new Setter { Property = CustomDropShadow.ShadowBlurProperty, Value = 5.0f },
                new Setter { Property = CustomDropShadow.ShadowOpacityProperty, Value = 74f },
                new Setter { Property = Frame.BorderColorProperty, Value = Colors.CalvovoSkyLight5 },
            }
        };
        /// <summary>
        /// Wrapping text, centred horizontally and kept to the top, so labels of different lengths
        /// stay aligned at their first line.
        /// </summary>
        public static readonly Style quickLinkLabel = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansSemiBold },
                new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.Cerulean },
                new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.Center },
                new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start },
                new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Start },
                new Setter { Property = Xamarin.Forms.Label.LineBreakModeProperty, Value = LineBreakMode.WordWrap}
            }
        };    
         /// <summary>
         /// Targets the plain Button type and has no gradient. It is a white button with a 2-unit
         /// PaleGrey border and Cerulean text, and shares its size and font with primaryButton.
         /// </summary>
         public static readonly Style secondaryButton = new Style(typeof(Button))
            {
                Setters =
                {
                    new Setter { Property = VisualElement.BackgroundColorProperty, Value = Color.White},
                    new Setter { Property = Button.BorderColorProperty, Value = Colors.PaleGrey},
                    new Setter { Property = Button.BorderWidthProperty, Value = 2},
                    new Setter { Property = Button.CornerRadiusProperty, Value = 6},
                    new Setter { Property = Button.FontSizeProperty, Value = _primaryButtonFontSize},
                    new Setter { Property = Button.FontFamilyProperty, Value = Fonts.OpenSansSemiBold},
                    new Setter { Property = VisualElement.HeightRequestProperty, Value = _primaryButtonHeight},
                    new Setter { Property = Button.TextColorProperty, Value = Colors.Cerulean},
                }
            };
        /// <summary>
        /// Sets a full look for FloatingLabelEntry: colours for error, idle and focused states,
        /// fonts, the secure-text icons and idiom-based spacing. textInputAuth and
        /// textInputReadOnly build on it through BasedOn, so it must stay declared above them.
        /// </summary>
        public static readonly Style textInput = new Style(typeof(FloatingLabelEntry))
		{
			Setters =
			{
				new Setter { Property = FloatingLabelEntry.ErrorTextColorProperty, Value = Colors.Reddish },
				new Setter { Property = FloatingLabelEntry.HelperTextColorProperty, Value = Colors.PaleGrey },
				new Setter { Property = FloatingLabelEntry.InputFontFamilyProperty, Value = Fonts.OpenSansRegular },
				new Setter { Property = FloatingLabelEntry.InputFontSizeProperty, Value = _textInputFontSize },
				new Setter { Property = FloatingLabelEntry.InputTextColorProperty, Value = Colors.Slate },
				new Setter { Property = FloatingLabelEntry.LabelFontFamilyProperty, Value = Fonts.OpenSansRegular },
				new Setter { Property = FloatingLabelEntry.LabelFontSizeProperty, Value = _textInputLabelFontSize },
				new Setter { Property = FloatingLabelEntry.LabelTextColorErrorProperty, Value = Colors.Cerulean },
                new Setter { Property = FloatingLabelEntry.LabelTextColorIdleProperty, Value = Colors.Cerulean },
                new Setter { Property = FloatingLabelEntry.LabelTextColorFocusedProperty, Value = Colors.Cerulean },
				new Setter { Property = FloatingLabelEntry.LineColorErrorProperty, Value = Colors.Reddish },
				new Setter { Property = FloatingLabelEntry.LineColorIdleProperty, Value = Colors.PaleGrey85 },
				new Setter { Property = FloatingLabelEntry.LineColorFocusedProperty, Value = Colors.PaleGrey },
				new Setter { Property = FloatingLabelEntry.PlaceHolderColorProperty, Value = Colors.CalvovoSlateLight3 },
				new Setter { Property = FloatingLabelEntry.ThickInputLineProperty, Value = true},
				new Setter { Property = FloatingLabelEntry.SecureTextIconHiddenProperty, Value = _textInputHiddenIcon},
				new Setter { Property = FloatingLabelEntry.SecureTextIconVisibleProperty, Value = _textInputVisibleIcon},
                new Setter { Property = FloatingLabelEntry.SpaceAboveInputProperty, Value = 2},
                new Setter { Property = FloatingLabelEntry.SpaceBelowInputProperty, Value = _textInputSpaceBelowInput},
                new Setter { Property = FloatingLabelEntry.SpaceBelowInputLineProperty, Value = _textInputSpaceBelowInputLine},
			}
		};
		/// <summary>
		/// This mirrors textInput for FloatingLabelEditor, with the same colours, fonts and
		/// spacing, but sets no secure-text icons.
		/// </summary>
		public static readonly Style textEditor = new Style(typeof(FloatingLabelEditor))
        {
            Setters =
            {
                new Setter { Property = FloatingLabelEditor.ErrorTextColorProperty, Value = Colors.Reddish },
                new Setter { Property = FloatingLabelEditor.HelperTextColorProperty, Value = Colors.PaleGrey },
                new Setter { Property = FloatingLabelEditor.InputFontFamilyProperty, Value = Fonts.OpenSansRegular },
                new Setter { Property = FloatingLabelEditor.InputFontSizeProperty, Value = _textInputFontSize },
                new Setter { Property = FloatingLabelEditor.InputTextColorProperty, Value = Colors.Slate },
                new Setter { Property = FloatingLabelEditor.LabelFontFamilyProperty, Value = Fonts.OpenSansRegular },
                new Setter { Property = FloatingLabelEditor.LabelFontSizeProperty, Value = _textInputLabelFontSize },
                new Setter { Property = FloatingLabelEditor.LabelTextColorErrorProperty, Value = Colors.Cerulean },
                new Setter { Property = FloatingLabelEditor.LabelTextColorIdleProperty, Value = Colors.Cerulean },
                new Setter { Property = FloatingLabelEditor.LabelTextColorFocusedProperty, Value = Colors.Cerulean },
                new Setter { Property = FloatingLabelEditor.LineColorErrorProperty, Value = Colors.Reddish },
                new Setter { Property = FloatingLabelEditor.LineColorIdleProperty, Value = Colors.PaleGrey85 },
                new Setter { Property = FloatingLabelEditor.LineColorFocusedProperty, Value = Colors.PaleGrey },
                new Setter { Property = FloatingLabelEditor.PlaceHolderColorProperty, Value = Colors.CalvovoSlateLight3 },
				new Setter { Property = FloatingLabelEditor.ThickInputLineProperty, Value = true},
                new Setter { Property = FloatingLabelEditor.SpaceAboveInputProperty, Value = 2},
                new Setter { Property = FloatingLabelEditor.SpaceBelowInputProperty, Value = _textInputSpaceBelowInput},
                new Setter { Property = FloatingLabelEditor.SpaceBelowInputLineProperty, Value = _textInputSpaceBelowInputLine},
            }
        };
        /// <summary>
        /// BasedOn keeps every setter from textInput and overrides only the three label colours,
        /// turning them Slate. textInput is initialized earlier in textual order, so BasedOn
        /// receives a built style rather than null.
        /// </summary>
        public static readonly Style textInputAuth = new Style(typeof(FloatingLabelEntry))
        {
		              BasedOn = textInput,
            Setters =
            {
                
                new Setter { Property = FloatingLabelEntry.LabelTextColorErrorProperty, Value = Colors.Slate },
                new Setter { Property = FloatingLabelEntry.LabelTextColorIdleProperty, Value = Colors.Slate },
                new Setter { Property = FloatingLabelEntry.LabelTextColorFocusedProperty, Value = Colors.Slate },
            }
        };
        /// <summary>
        /// Inherits all of textInput and makes only the idle underline transparent. The focused and
        /// error lines still show their textInput colours.
        /// </summary>
        public static readonly Style textInputReadOnly = new Style(typeof(FloatingLabelEntry))
		{
			BasedOn = textInput,
			Setters =
			{
				new Setter { Property = FloatingLabelEntry.LineColorIdleProperty, Value = Color.Transparent}
			}
		};
        /// <summary>
        /// A small italic label aligned to the end and to the top. Its font size comes from
        /// _textInputRemainingFontSize, which has only Phone and Tablet entries.
        /// </summary>
        public static readonly Style textInputRemaining= new Style(typeof(Xamarin.Forms.Label))
		{
			Setters =
			{
				new Setter { Property = Xamarin.Forms.Label.VerticalTextAlignmentProperty, Value = TextAlignment.Start },
				new Setter { Property = Xamarin.Forms.Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End},
				new Setter { Property = Xamarin.Forms.Label.TextColorProperty, Value = Colors.DarkishBlue},
				new Setter { Property = Xamarin.Forms.Label.FontFamilyProperty, Value = Fonts.OpenSansItalic },
				new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _textInputRemainingFontSize },
			}
		};

        /// <summary>
        /// Sets only the font size, from _viewPaymentsListViewFontSize, where only the tablet size
        /// follows WidthRatio.
        /// </summary>
        public static readonly Style viewPymentsListViewStyle = new Style(typeof(Xamarin.Forms.Label))
        {
            Setters =
            {
                new Setter { Property = Xamarin.Forms.Label.FontSizeProperty, Value = _viewPaymentsListViewFontSize},
            }
        };    

		#endregion
    }
}
