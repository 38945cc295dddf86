using System;
using System.CodeDom.Compiler;
using Prism.Events;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Calvovo.Mobile.App.Customer.Views.Models;
using Calvovo.Mobile.IServices.Common.Views.Controls;

namespace Calvovo.Mobile.App.Customer.Views
{
	[XamlFilePath ("OutstandingItemsPage.xaml")]
	public class OutstandingItemsPage : ContentPage, IAdaptForIdiom, IDestructible
	{
		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private ExtendedDatePicker datePicker;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private CustomListView outstandingItemsList;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private RowDefinition bottomHeaderRow;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private StackLayout infoStack;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Label benefitName;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private CustomLabel subtitleLabel;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private Label messageLabel;

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private BoxView bottomSpacer;

		readonly SubscriptionToken focusOutstandingItemsDatePickerEventToken;

		CustomButton dateFieldButton;

		public OutstandingItemsPage ()
		{
			InitializeComponent ();

			AdaptForIdiom ();

			outstandingItemsList.ItemSelected += (sender, e) => {
				if (e.SelectedItem != null)
				{
					if (sender is ListView listView)
					{
						listView.SelectedItem = null;
					}
				}
			};

			focusOutstandingItemsDatePickerEventToken = CrossMessaging.Current.GetEvent<FocusOutstandingItemsDatePickerEvent> ()
				.Subscribe (FocusDatePicker);
		}

		public void AdaptForIdiom ()
		{
			AdaptInfoStack ();

			messageLabel.Margin = new Thickness (0, messageLabel.FontSize * 2);
			bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight;

			CrossDisplay.AddSafeAreaPadding (this, true, true, true, true);
		}

		public void Destroy ()
		{
			CrossMessaging.Current.GetEvent<FocusOutstandingItemsDatePickerEvent> ().Unsubscribe (focusOutstandingItemsDatePickerEventToken);
		}

		void AdaptInfoStack ()
		{
			double infoStackHorizontalMargin = SizingUtilities.WidthRatio * OutstandingItemCellBase.CommonHorizontalDesignMargin;
			double infoStackTopMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> {
				Phone = 22,
				SmallTablet = 23 * 60 / 40.0,
				Tablet = 23 * 80 / 40.0
			};
			double infoStackBottomMargin = SizingUtilities.WidthRatio * (double)new OnIdiomExtended<double> {
				SmallPhone = 23,
				Phone = 30,
				SmallTablet = 23 * 60 / 40.0,
				Tablet = 23 * 80 / 40.0
			};

			infoStack.Margin = new Thickness (infoStackHorizontalMargin, infoStackTopMargin, infoStackHorizontalMargin, infoStackBottomMargin);

			bottomHeaderRow.Height = OutstandingItemCellBase.CommonMargin.Bottom;
		}

		void FocusDatePicker (CustomButton customButton)
		{
			dateFieldButton = customButton;

			datePicker.Focus ();
		}

		void Handle_DateChosen (object sender, ExtendedDatePicker.DateChosenEventArgs e)
		{
			if (dateFieldButton != null)
			{
				dateFieldButton.Text = e.ChosenDate.ToString ("M / d / yyyy");
			}
		}

		[GeneratedCode ("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private void InitializeComponent ()
		{
			this.LoadFromXaml (typeof (OutstandingItemsPage));
			datePicker = this.FindByName<ExtendedDatePicker> ("datePicker");
			outstandingItemsList = this.FindByName<CustomListView> ("outstandingItemsList");
			bottomHeaderRow = this.FindByName<RowDefinition> ("bottomHeaderRow");
			infoStack = this.FindByName<StackLayout> ("infoStack");
			benefitName = this.FindByName<Label> ("benefitName");
			subtitleLabel = this.FindByName<CustomLabel> ("subtitleLabel");
			messageLabel = this.FindByName<Label> ("messageLabel");
			bottomSpacer = this.FindByName<BoxView> ("bottomSpacer");
		}
	}
}
