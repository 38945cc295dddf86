/*
 * Sets up the "Available Leave Time" page and sizes its labels, spacers and margins for the
 * current platform and screen class. The page constructor loads the XAML, then calls
 * AdaptForIdiom, which reads named XAML elements and shared sizing ratios to set fixed values on
 * phones and ratio-scaled values on tablets. The remaining page handlers move focus to pickers and
 * write a picked date into a floating label. Adapters is a separate static helper that card
 * elements can call from an event to size themselves from the screen width.
 */
namespace Calvovo.Mobile.App.Customer.Views
{
	using System;
	using Calvovo.Mobile.App.Customer.Views.Abstractions;
	using Calvovo.Mobile.App.Customer.Views.Controls;
	using Calvovo.Mobile.App.Customer.Views.Extensions;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;
	using Calvovo.Mobile.IServices.Common.Views;
	using Calvovo.Mobile.IServices.Common.Views.Controls;

	/// <summary>
	///  <see cref="ContentPage"/> derived class for the "Available Leave Time" page.
	/// </summary>
	public partial class AvailableLeaveTimePage : ContentPage, IAdaptForIdiom
	{
		/// <summary>
		/// Static readonly, so it is computed once and shared by every page instance. The platform
		/// is matched first and the screen class second; a platform other than these two has no
		/// entry here.
		/// </summary>
		static readonly double _bannerMessageLineHeight = new OnPlatform<double>
		{
			Platforms =
			{
				new On
				{
					Platform = new[] { "Android" },
					Value = new OnIdiomExtended<double> { SmallPhone = 1.2, Phone = 1.25, Tablet = 1.27 },
				},
				new On
				{
					Platform = new[] { "iOS" },
					Value = new OnIdiomExtended<double> { SmallPhone = 6, Phone = 6, Tablet = 7 },
				},
			},
		};

		/// <summary>
		///  Initializes a new instance of the <see cref="AvailableLeaveTimePage"/>.
		/// </summary>
		public AvailableLeaveTimePage()
		{
			// Must run first because AdaptForIdiom reads the named XAML elements, which do not
			// exist until the markup is loaded.
			InitializeComponent();
			AdaptForIdiom();

			// Only the second of the four flags is set, so only one edge of the content receives a
			// safe-area margin.
			CrossDisplay.AddSafeAreaMargin(this.Content, false, true, false, false);
		}

		/// <summary>
		///  Adapts UI layout and elements for the current hardware and screen size.
		/// </summary>
		public void AdaptForIdiom()
		{
			this.bannerMessage.LineHeight = _bannerMessageLineHeight;
			this.bottomMessage.LineHeight = _bannerMessageLineHeight;
			this.protectionMessage.LineHeight = _bannerMessageLineHeight;
			this.notDataMessage.LineHeight = _bannerMessageLineHeight;

			// Leaves room below the content for twice the tab bar height; a 50-unit tab bar gives
			// a 100-unit spacer.
			this.bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;

			// Phone margins are fixed, while tablet margins scale with the design ratios, so they
			// follow the actual screen size.
			this.infoStack.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(33, 22, 33, 20),
				Phone = new Thickness(29.5, 22, 29.5, 20),
				SmallTablet = new Thickness(190 * SizingUtilities.WidthRatio, 34.5 * SizingUtilities.HeightRatio),
				Tablet = new Thickness(252.5 * SizingUtilities.WidthRatio, 46 * SizingUtilities.HeightRatio),
			};
			this.mainStack.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(31, 0),
				Phone = new Thickness(31, 0),
				SmallTablet = new Thickness(187.5 * SizingUtilities.WidthRatio, 0),
				Tablet = new Thickness(250 * SizingUtilities.WidthRatio, 0),
			};

			// Margins are cleared so that only the height requests below set the gap each spacer
			// makes.
			this.whichLeaveSpacer.Margin = 0;
			this.listSpacer.Margin = 0;

			this.whichLeaveSpacer.HeightRequest = new OnIdiomExtended<double>
			{
				SmallPhone = 23,
				Phone = 23,
				Tablet = 50 * SizingUtilities.HeightRatio,
			};
			this.listSpacer.HeightRequest = new OnIdiomExtended<double>
			{
				SmallPhone = 19,
				Phone = 19,
				Tablet = 50 * SizingUtilities.HeightRatio,
			};

			this.selectDateFloatingLabel.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(0, 22.5, 0, 0),
				Phone = new Thickness(0, 22.5, 0, 0),
				Tablet = new Thickness(0, 40 * SizingUtilities.HeightRatio, 0, 0),
			};
			this.computeButton.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(0, 28.5, 0, 0),
				Phone = new Thickness(0, 28.5, 0, 0),
				Tablet = new Thickness(0, 46 * SizingUtilities.HeightRatio, 0, 0),
			};
			this.bottomMessage.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(0, 26, 0, 0),
				Phone = new Thickness(0, 26, 0, 0),
				Tablet = new Thickness(0, 46 * SizingUtilities.HeightRatio, 0, 0),
			};
			this.protectionMessage.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(0, 26, 0, 14),
				Phone = new Thickness(4, 30, 4, 27),
				SmallTablet = new Thickness(0, 38, 0, 25),
				Tablet = new Thickness(0, 46 * SizingUtilities.HeightRatio, 0, 38 * SizingUtilities.HeightRatio),
			};
			this.notDataMessage.Margin = new OnIdiomExtended<Thickness>
			{
				SmallPhone = new Thickness(0, 26, 0, 14),
				Phone = new Thickness(4, 30, 4, 18),
				Tablet = new Thickness(0, 46 * SizingUtilities.HeightRatio, 0, 0),
			};
		}

		void Handle_DateChosen(object sender, ExtendedDatePicker.DateChosenEventArgs e)
		{
			// In a .NET custom format, "/" becomes the current culture's date separator, and "M"
			// and "d" drop leading zeros. The text can therefore differ between cultures.
			string text = e.ChosenDate.ToString("M / d / yyyy");
			this.selectDateFloatingLabel.InputText = text;
		}

		void DatePicker_Tapped(object sender, EventArgs e)
		{
			// Focus is queued on the main thread instead of being set directly, so it happens
			// after the current tap has been handled.
			Device.BeginInvokeOnMainThread(() => this.datePicker.Focus());
		}

		protected override bool OnBackButtonPressed()
		{
			// If the extension reports that it handled the key, true is returned and the default
			// back navigation is skipped.
			bool hideKeyboardHandled = this.HandleOnBackButtonPressed();

			if (hideKeyboardHandled)
			{
				return true;
			}

			return base.OnBackButtonPressed();
		}

		void LeavePicker_Clicked(object sender, EventArgs e)
		{
			// Queued on the main thread for the same reason as the date picker's focus.
			Device.BeginInvokeOnMainThread(() => leavePicker.Focus());
		}
	}

    /// <summary>
	/// Helpers for adapting CardButtons for screen size and orientation.
	/// </summary>
	public static class Adapters
	{
		/// <summary>
		/// Adapts the part of a card that raised the event.
		/// </summary>
		/// <param name="sender">The event source.</param>
		/// <param name="e">Data for the event.</param>
		public static void ConfigureCardOnEvent(object sender, EventArgs e)
		{
			// Senders that are null, or that are not a View, are ignored.
			if (sender == null)
			{
				return;
			}

			// Image and Label both derive from View, so they must be tested before the general
			// View case or that case would catch them.
			if (sender is Image image)
			{
				AdaptCardButtonIcon(image);
			}
			else if (sender is Label label)
			{
				AdaptCardButtonLabel(label);
			}
			else if (sender is View view)
			{
				AdaptCardContainer(view);
			}
		}

		static void AdaptCardButtonIcon(Image image)
		{
			// The icon is a square sized as a fraction of the screen width; a 400-wide phone gives
			// 400 × 0.18832 ≈ 75.3.
			double size = CrossDisplay.ScreenWidth
				* (double)new OnIdiomExtended<double>
				{
					SmallPhone = 0.18096, Phone = 0.18832, SmallTablet = 0.0699075,
					Tablet = 0.09321,
				};
			// With PositionProportional, 0.5 and 0.25 place the icon centred horizontally and a
			// quarter of the way down, while the size stays absolute.
			AbsoluteLayout.SetLayoutBounds(
				image, new Rectangle(0.5, 0.25, size, size));
			AbsoluteLayout.SetLayoutFlags(
				image, AbsoluteLayoutFlags.PositionProportional);
		}

		static void AdaptCardButtonLabel(Label label)
		{
			// Labels with no visible text are left unchanged.
			if (label == null || string.IsNullOrWhiteSpace(label.Text))
			{
				return;
			}

			label.FontSize = SizingUtilities.WidthRatio
				* (double)new OnIdiomExtended<double>
				{
					SmallPhone = 11, Phone = 14, SmallTablet = 15, Tablet = 17,
				};
			double bottomProportion = 0.84;
			// Text containing a line break is anchored lower, at 0.935 instead of 0.84, so the
			// extra line stays inside the card.
			if (label.Text.Contains("\n"))
			{
				bottomProportion = 0.935;
			}

			AbsoluteLayout.SetLayoutBounds(label,
				new Rectangle(0.5, bottomProportion,
				AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));
			AbsoluteLayout.SetLayoutFlags(
				label, AbsoluteLayoutFlags.PositionProportional);
		}

		static void AdaptCardContainer(View card)
		{
			double width = CrossDisplay.ScreenWidth
				* (double)new OnIdiomExtended<double>
				{
					SmallPhone = 0.38125, Phone = 0.39733, Tablet = 0.17688,
				};
			// Height follows the width at a fixed ratio; a 400-wide phone gives a width of about
			// 158.9 and a height of about 148.3.
			double height = 0.93288 * width;

			card.WidthRequest = width;
			card.HeightRequest = height;
		}
	}
}
