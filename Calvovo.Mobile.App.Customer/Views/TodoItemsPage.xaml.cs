using System;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.IServices.Common.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
	[XamlFilePath ("TodoItemsPage.xaml")]
	public class TodoItemsPage : ContentPage, IAdaptForIdiom
	{
		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private ContentPage TodoItemsPageName;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private AbsoluteLayout headerContainer;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Image headerImage;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Label headerLabel;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private CircleFrame headerBadge;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Label headerBadgeLabel;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private SimpleLinearGradientBox headerGradient;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Label headerSubTitleLabel;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Controls.CustomListView todoItemsListView;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private AbsoluteLayout footerContainer;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private AbsoluteLayout smallHeader;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Label smallHeaderLabel;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private SimpleLinearGradientBox smallHeaderGradient;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Controls.RightHeaderButton searchButton;

		public static readonly double CommonHorizontalDesignMargin = (double)new OnIdiomExtended<double> {
			SmallPhone = 24,
			Phone = 23,
			SmallTablet = 94.464,
			Tablet = 125.952
		};
		public static readonly Thickness CommonHorizontalMargin = new Thickness (SizingUtilities.WidthRatio * CommonHorizontalDesignMargin, 0);

		public static readonly double HeaderShadowHeight = Device.RuntimePlatform.Equals (Device.Android) ? 10 : 12;
		public static readonly double HeaderSubTitleHeight = (double)new OnIdiomExtended<double> {
			Phone = 70 - HeaderShadowHeight,
			SmallTablet = 81 - HeaderShadowHeight,
			Tablet = 108 - HeaderShadowHeight
		};

		public TodoItemsPage ()
		{
			InitializeComponent ();

			AdaptForIdiom ();

			footerContainer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 1.5;

			todoItemsListView.PropertyChanged += (sender, e) => {
				if (e.PropertyName.Equals (Controls.CustomListView.HeaderPixelsNotVisibleYProperty.PropertyName))
				{
					if (todoItemsListView.HeaderPixelsNotVisibleY <= 0)
					{
						smallHeader.Opacity = 0;
						headerImage.Opacity = 1;
						return;
					}

					double modifyingRange = headerContainer.Height - smallHeader.Height - HeaderSubTitleHeight - HeaderShadowHeight;

					smallHeader.Opacity = todoItemsListView.HeaderPixelsNotVisibleY / modifyingRange;
					headerImage.Opacity = 1 - smallHeader.Opacity;

					smallHeaderGradient.IsVisible = smallHeader.Opacity >= 1;
				}
			};

			todoItemsListView.ItemSelected += (sender, e) => {
				if (e.SelectedItem != null)
				{
					if (sender is ListView listView)
					{
						listView.SelectedItem = null;
					}
				}
			};
		}

		public void AdaptForIdiom ()
		{
			AdaptHeaderContent ();

			AdaptSmallHeaderContent ();

			AbsoluteLayout.SetLayoutBounds (todoItemsListView, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (todoItemsListView, AbsoluteLayoutFlags.All);

			OnIdiomExtended<double> headerImageHeight = new OnIdiomExtended<double> {
				SmallPhone = 228 - 114,
				Phone = 310 - 155,
				SmallTablet = 189.65,
				Tablet = 506 - 253
			};

			AbsoluteLayout.SetLayoutBounds (headerImage, new Rectangle (0, 0, 1, headerImageHeight));
			AbsoluteLayout.SetLayoutFlags (headerImage, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			CrossDisplay.AddSafeAreaPadding (this, false, true, false, false);
		}

		void AdaptHeaderContent ()
		{
			/*
			 * HEADER CONTAINER
			 * This is just a container for the header and header components
			 */

			double definedContentHeight = HeaderShadowHeight + HeaderSubTitleHeight;

			double headerContainerHeight = definedContentHeight + (double)new OnIdiomExtended<double> {
				SmallPhone = 252 - 70,
				Phone = 310 - 84.6,
				SmallTablet = 340 - 55,
				Tablet = 506 - 126
			};

			headerContainer.HeightRequest = headerContainerHeight;

			AbsoluteLayout.SetLayoutBounds (headerContainer, new Rectangle (0, 0, 1, 1));
			AbsoluteLayout.SetLayoutFlags (headerContainer, AbsoluteLayoutFlags.All);

			/*
			 * HEADER IMAGE
			 */

			headerImage.Source = (ImageSource)new OnIdiomExtended<ImageSource> {
				Phone = ImageSource.FromFile ("todoItemsHeader.png"),
				Tablet = ImageSource.FromFile ("todoItemsHeaderWide.png")
			};

			AbsoluteLayout.SetLayoutBounds (headerImage, new Rectangle (0, 0, 1, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags (headerImage, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			/*
			 * HEADER LABEL
			 */

			headerLabel.FontSize = (double)new OnIdiomExtended<double> {
				SmallPhone = 33,
				Phone = 40,
				SmallTablet = 52,
				Tablet = 70
			};

			double todoAbsoluteLeftX = CommonHorizontalMargin.Left + CrossDisplay.ScreenWidth * (double)new OnIdiomExtended<double> {
				SmallPhone = 0.00625,
				Phone = 0.02133,
				SmallTablet = 0.07875,
				Tablet = 0.105
			};
			double todoAbsoluteTopY = (double)new OnIdiomExtended<double> {
				SmallPhone = 121,
				Phone = 142,
				SmallTablet = 190,
				Tablet = 253
			};

			AbsoluteLayout.SetLayoutBounds (headerLabel, new Rectangle (todoAbsoluteLeftX, todoAbsoluteTopY, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags (headerLabel, AbsoluteLayoutFlags.None);

			/*
			 * HEADER BADGE
			 */

			double headerBadgeMeasurement = (double)new OnIdiomExtended<double> {
				SmallPhone = 25.57,
				Phone = 31.02,
				SmallTablet = 37.12625,
				Tablet = 42.43
			};
			double headerBadgeAbsoluteRightX = CrossDisplay.ScreenWidth - CommonHorizontalMargin.Right - headerBadgeMeasurement;
			double headerBadgeAbsoluteYPosition = (double)new OnIdiomExtended<double> {
				SmallPhone = 133.5,
				Phone = 160.5,
				SmallTablet = 210,
				Tablet = 291.1
			};

			AbsoluteLayout.SetLayoutBounds (headerBadge, new Rectangle (headerBadgeAbsoluteRightX, headerBadgeAbsoluteYPosition, headerBadgeMeasurement, headerBadgeMeasurement));
			AbsoluteLayout.SetLayoutFlags (headerBadge, AbsoluteLayoutFlags.None);

			headerBadgeLabel.FontSize = (double)new OnIdiomExtended<double> {
				SmallPhone = 13,
				Phone = 16,
				SmallTablet = 20 * 35 / 40.0,
				Tablet = 20
			};

			/*
			 * SEARCH BUTTON
			 */

			AbsoluteLayout.SetLayoutBounds (searchButton, new Rectangle (1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags (searchButton, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.YProportional);

			/*
			 * HEADER SUB-TITLE LABEL
			 */

			headerSubTitleLabel.FontSize = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> {
				SmallPhone = 14,
				Phone = 14,
				SmallTablet = 18,
				Tablet = 24
			};
			OnIdiomExtended<double> absoluteTopYPositionRatio = new OnIdiomExtended<double> {
				SmallPhone = 0.97,
				Phone = 0.97,
				SmallTablet = 0.95,
				Tablet = 0.97
			};

			AbsoluteLayout.SetLayoutBounds (headerSubTitleLabel, new Rectangle (CommonHorizontalMargin.Left, absoluteTopYPositionRatio,
			                     CrossDisplay.ScreenWidth - CommonHorizontalMargin.HorizontalThickness, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags (headerSubTitleLabel, AbsoluteLayoutFlags.YProportional);

			/*
			 * HEADER GRADIENT
			 */

			AdaptShadowGradient (headerGradient, headerContainerHeight - HeaderSubTitleHeight - HeaderShadowHeight);
		}

		void AdaptShadowGradient (SimpleLinearGradientBox gradient, double posY = -1)
		{
			switch (Device.RuntimePlatform) {
				case Device.Android:
					gradient.StartColor = Colors.CalvovoSkyLight5;
					gradient.Opacity = 0.4;
					break;
				case Device.iOS:
					gradient.StartColor = Color.FromHex ("#BDC3DAE7");
					break;
			}

			if (Math.Abs (posY - -1) < Double.Epsilon)
			{
				AbsoluteLayout.SetLayoutBounds (gradient, new Rectangle (0, 1, 1, HeaderShadowHeight));
				AbsoluteLayout.SetLayoutFlags (gradient, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);
				return;
			}

			AbsoluteLayout.SetLayoutBounds (gradient, new Rectangle (0, posY, 1, HeaderShadowHeight));
			AbsoluteLayout.SetLayoutFlags (gradient, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);
		}

		void AdaptSmallHeaderContent ()
		{
			double headerHeight = Controls.CustomHeader.HeaderHeight;

			AbsoluteLayout.SetLayoutBounds (smallHeader, new Rectangle (0, 0, 1, headerHeight));
			AbsoluteLayout.SetLayoutFlags (smallHeader, AbsoluteLayoutFlags.PositionProportional | AbsoluteLayoutFlags.WidthProportional);

			smallHeaderLabel.FontSize = (double)new OnIdiomExtended<double> {
				SmallPhone = 25,
				Phone = 25,
				SmallTablet = 27,
				Tablet = 35
			};

			AdaptShadowGradient (smallHeaderGradient);
			smallHeaderGradient.TranslationY = HeaderShadowHeight;
		}

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent ()
		{
			this.LoadFromXaml (typeof (TodoItemsPage));
			TodoItemsPageName = this.FindByName<ContentPage> ("TodoItemsPageName");
			headerContainer = this.FindByName<AbsoluteLayout> ("headerContainer");
			headerImage = this.FindByName<Image> ("headerImage");
			headerLabel = this.FindByName<Label> ("headerLabel");
			headerBadge = this.FindByName<CircleFrame> ("headerBadge");
			headerBadgeLabel = this.FindByName<Label> ("headerBadgeLabel");
			headerGradient = this.FindByName<SimpleLinearGradientBox> ("headerGradient");
			headerSubTitleLabel = this.FindByName<Label> ("headerSubTitleLabel");
			todoItemsListView = this.FindByName<Controls.CustomListView> ("todoItemsListView");
			footerContainer = this.FindByName<AbsoluteLayout> ("footerContainer");
			smallHeader = this.FindByName<AbsoluteLayout> ("smallHeader");
			smallHeaderLabel = this.FindByName<Label> ("smallHeaderLabel");
			smallHeaderGradient = this.FindByName<SimpleLinearGradientBox> ("smallHeaderGradient");
			searchButton = this.FindByName<Controls.RightHeaderButton> ("searchButton");
		}
	}
}
