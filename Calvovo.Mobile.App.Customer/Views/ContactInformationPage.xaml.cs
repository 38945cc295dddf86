/*
 * A contact form that sizes its layout for the device and drives one shared picker for three
 * lookup fields. The constructor copies the country, Canadian and US jurisdiction, and
 * phone-number-type code sets into lists, then watches the picker's selection. Each button handler
 * first points pickerTarget at its entry, then loads that entry's list and title into the picker
 * and opens it. When the user chooses an item, the selection handler writes the chosen pair's
 * Value into whichever entry pickerTarget names. The AdaptFor methods set margins, column widths,
 * spacing and scale for phone, small phone, tablet and small tablet.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Calvovo.Mobile.App.Customer.Constants;
using Calvovo.Mobile.App.Customer.Views.Constants;
using Calvovo.Mobile.App.Customer.Views.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ContactInformationPage : ContentPage, Abstractions.IAdaptForIdiomComplex
    {
        /// <summary>
        /// Each list is shown through Binding("Value"), and a selection copies the pair's Value,
        /// not its key, into the target entry.
        /// </summary>
        private readonly List<KeyValuePair<string, string>> countries;
        private readonly List<KeyValuePair<string, string>> jurisdictionsCAN;
        private readonly List<KeyValuePair<string, string>> jurisdictionsUS;
        private readonly List<KeyValuePair<string, string>> phoneNumberTypes;

        /// <summary>
        /// The entry that receives the next picker selection. It stays null until a button handler
        /// sets it, so the selection handler depends on a button having opened the picker first.
        /// </summary>
        private IServices.Common.Views.Controls.FloatingLabelEntry pickerTarget;

        public ContactInformationPage()
        {
            InitializeComponent();
            this.AdaptForIdiomComplex();

            // ToList builds each list once, so reopening the picker reuses the same lists instead
            // of enumerating the code sets again.
            countries = Codesets.Countries.ToList();
            jurisdictionsCAN = Codesets.JurisdictionsCAN.ToList();
            jurisdictionsUS = Codesets.JurisdictionsUS.ToList();
            phoneNumberTypes = Codesets.PhoneNumberTypes.ToList();

            // One handler serves all three fields, because the target is read at selection time
            // rather than captured here.
            itemPicker.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName.Equals(Picker.SelectedItemProperty.PropertyName))
                {
                    // The type pattern skips a null or non-pair SelectedItem, so only a real
                    // choice writes to the target entry.
                    if (itemPicker.SelectedItem is  KeyValuePair<string, string> item)
                    {
                        pickerTarget.InputText = item.Value;
                    }
                }
            };
        }

		public void AdaptForIdiom()
		{
            // Tablet margins scale with the screen, while phone margins are fixed. For example, a
            // 1024-wide screen gives 0.240234375 × 1024 = 246 on each side for Tablet and
            // 0.2177734375 × 1024 = 223 for SmallTablet. A 768-high screen gives a top and bottom
            // margin of 0.0334 × 768 ≈ 25.7.
            contactInfoStackLayout.Margin = new OnIdiomExtended<Thickness>
            {
                Tablet = new Thickness(0.240234375 * CrossDisplay.ScreenWidth, 0.0334 * CrossDisplay.ScreenHeight, 0.240234375 * CrossDisplay.ScreenWidth, 0.0334 * CrossDisplay.ScreenHeight),
                SmallTablet = new Thickness(0.2177734375 * CrossDisplay.ScreenWidth, 0.0334 * CrossDisplay.ScreenHeight, 0.2177734375 * CrossDisplay.ScreenWidth, 0.0334 * CrossDisplay.ScreenHeight),
                Phone = new Thickness(40.5, 22, 40.5, 32),
                SmallPhone = new Thickness(39, 22, 39, 32)
            };

            // The two platforms take line height on very different scales, so each platform gets
            // its own idiom table. No SmallTablet value is given in either table.
            subTitleLabel.LineHeight = new OnPlatform<double>
            {
                Platforms = {
                        new On
                        {
                            Platform = new List<string>{"Android"},
                            Value = new OnIdiomExtended<double>
                            {
                                Tablet = 1.27,
                                Phone = 1.25,
                                SmallPhone = 1.2
                            }
                        },
                        new On
                        {
                            Platform = new List<string>{"iOS"},
                            Value = new OnIdiomExtended<double>
                            {
                                Tablet = 6,
                                Phone = 5,
                                SmallPhone = 5
                            }
                        }
                    }
            };

            // The spacer is twice the tab bar height, so a 50-unit tab bar gives a 100-unit
            // spacer.
            bottomSpacer.HeightRequest = PrimaryNavigationPage.TabBarHeight * 2;

            // All four flags are true, so the safe-area margin is applied on every side of
            // Content.
            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, true);
        }

		public void AdaptForPhone()
		{
            fieldStack.Margin = new Thickness(31, 0);

            spacerRow.Height = 28;
            fieldStack.Spacing = 17.5;
            phoneGridCol0.Width = 183;
            phoneGridCol1.Width = new GridLength(1, GridUnitType.Star);
            phoneNumber.Padding = new Thickness(0, 0, 26, 0);
            // On a phone, the type selector stays beside the number in column 1, and the right
            // padding on the number field keeps its text off that column.
            phoneNumberTypeGrid.SetValue(Grid.ColumnProperty, 1);
            phoneNumberTypeArrow.Margin = new Thickness(0, 23.6, 2, 11.3);
            countryArrow.Margin = new Thickness(0, 23.6, 2, 11.3);
            jurisdictionArrow.Margin = new Thickness(0, 23.6, 2, 11.3);

            intCol0.Width = 183;
            intCol1.Width = new GridLength(1, GridUnitType.Star);
            internationalLabel.Margin = new Thickness(0, -7, 0, 0);
            internationalSwitch.Margin = new Thickness(0, -11, 0, 0);
            internationalSwitch.Scale = .8;

            saveButton.Margin = new Thickness(-5, 0, -5, 8);
        }

        public void AdaptForSmallPhone()
        {
            fieldStack.Margin = new Thickness(38, 0);

            spacerRow.Height = 21;
            fieldStack.Spacing = 17.5;
            // Column 1 collapses to zero width because the type selector is moved out of the phone
            // number grid and onto its own row.
            phoneGridCol0.Width = new GridLength(1, GridUnitType.Star);
            phoneGridCol1.Width = new GridLength(0);
            phoneNumberGrid.Children.Remove(phoneNumberTypeGrid);
            // Index 1 places the selector right after fieldStack's first child. This needs
            // fieldStack to already hold at least one child, or Insert throws.
            fieldStack.Children.Insert(1, phoneNumberTypeGrid);
            phoneNumberTypeArrow.Margin = new Thickness(0, 23.6, 2, 11.3);
            countryArrow.Margin = new Thickness(0, 23.6, 2, 11.3);
            jurisdictionArrow.Margin = new Thickness(0, 23.6, 2, 11.3);

            intCol0.Width = 180;
            intCol1.Width = new GridLength(1, GridUnitType.Star);
            internationalLabel.Margin = new Thickness(0, -4, 0, 0);
            internationalSwitch.Margin = new Thickness(0, -8, 0,0);
            internationalSwitch.Scale = .8;

            saveButton.Margin = new Thickness(-5, 0, -5, 8);
        }
        public void AdaptForSmallTablet()
        {
            // These values are fractions of the screen size. On a 1024 × 768 screen, the side
            // margin is 0.234375 × 1024 = 240, the spacer row is 0.054612 × 768 ≈ 41.9, and column
            // 0 is 0.2857 × 1024 ≈ 292.6.
            fieldStack.Margin = new Thickness(0.234375 * CrossDisplay.ScreenWidth, 0);

            spacerRow.Height = 0.054612 * CrossDisplay.ScreenHeight;
            fieldStack.Spacing = 0.0205 * CrossDisplay.ScreenHeight;
            phoneGridCol0.Width = 0.2857 * CrossDisplay.ScreenWidth;
            phoneGridCol1.Width = new GridLength(1, GridUnitType.Star);
            internationalLabel.FontSize = 20;
            phoneNumber.Padding = new Thickness(0, 0, 26, 0);
            phoneNumberTypeGrid.SetValue(Grid.ColumnProperty, 1);
            subTitleLabel.Margin = new Thickness(0, 20, 0, 0);
            phoneNumberTypeArrow.Margin = new Thickness(0, 37.7, 1.6, 0);
            phoneNumberTypeArrow.Scale = 1.4;
            countryArrow.Margin = new Thickness(0, 37.7, 1.6, 0);
            countryArrow.Scale = 1.4;
            jurisdictionArrow.Margin = new Thickness(0, 37.7, 1.6, 0);
            jurisdictionArrow.Scale = 1.4;


            intCol0.Width = 0.2857 * CrossDisplay.ScreenWidth;
            intCol1.Width = new GridLength(1, GridUnitType.Star);
            internationalLabel.Margin = new Thickness(0, -4, 0, 30);
            internationalSwitch.Margin = new Thickness(0, -6, 0, 0);
            internationalSwitch.Scale = 1.15;

            saveButton.Margin = new Thickness(-3, 0, -3, 8);
        }
        /// <summary>
        /// This method matches AdaptForSmallTablet except for the label font size (22), subtitle
        /// top margin (29), arrow scale (1.5) and switch scale (1.25).
        /// </summary>
        public void AdaptForTablet()
        {
            fieldStack.Margin = new Thickness(0.234375 * CrossDisplay.ScreenWidth, 0);
            
            spacerRow.Height = 0.054612 * CrossDisplay.ScreenHeight;
            fieldStack.Spacing = 0.0205 * CrossDisplay.ScreenHeight;
            phoneGridCol0.Width = 0.2857 * CrossDisplay.ScreenWidth;
            phoneGridCol1.Width = new GridLength(1, GridUnitType.Star);
            internationalLabel.FontSize = 22;
            phoneNumber.Padding = new Thickness(0, 0, 26, 0);
            phoneNumberTypeGrid.SetValue(Grid.ColumnProperty, 1);
            subTitleLabel.Margin = new Thickness(0, 29, 0, 0);
            phoneNumberTypeArrow.Margin = new Thickness(0, 37.7, 1.6, 0);
            phoneNumberTypeArrow.Scale = 1.5;
            countryArrow.Margin = new Thickness(0, 37.7, 1.6, 0);
            countryArrow.Scale = 1.5;
            jurisdictionArrow.Margin = new Thickness(0, 37.7, 1.6, 0);
            jurisdictionArrow.Scale = 1.5;

            intCol0.Width = 0.2857 * CrossDisplay.ScreenWidth;
            intCol1.Width = new GridLength(1, GridUnitType.Star);
            internationalLabel.Margin = new Thickness(0, -4, 0, 30);
            internationalSwitch.Margin = new Thickness(0, -6, 0, 0);
            internationalSwitch.Scale = 1.25;

            saveButton.Margin = new Thickness(-3, 0, -3, 8);
        }

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the back press. Otherwise the base page handles it normally.
			if (this.HandleOnBackButtonPressed())
			{
				return true;
			}

			return base.OnBackButtonPressed();
		}

        private void CountryButton_Clicked(object sender, EventArgs e)
        {
            // Setting pickerTarget before Focus opens the picker ensures that the selection
            // handler writes into the country entry.
            Device.BeginInvokeOnMainThread(() =>
            {
                pickerTarget = countryInput;
                itemPicker.ItemsSource = countries;
                itemPicker.Title = AppResources.ContactInformation_Label_Country;
                itemPicker.ItemDisplayBinding = new Binding("Value");
                itemPicker.Focus();
            });
        }
        private void JurisdictionButton_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                pickerTarget = jurisdictionInput;
                // The comparison is exact and case-sensitive. A null entry or any text other than
                // "CANADA" falls through to the US list. Because the country entry holds the
                // chosen pair's Value, this match depends on that Value being "CANADA".
                if (countryInput.InputText?.Equals("CANADA") ?? false)
                {
                    itemPicker.ItemsSource = jurisdictionsCAN;
                }
                else
                {
                    itemPicker.ItemsSource = jurisdictionsUS;
                }
                // The picker title reuses the entry's own label, so it follows whatever label the
                // jurisdiction field currently shows.
                itemPicker.Title = jurisdictionInput.LabelText;
                itemPicker.ItemDisplayBinding = new Binding("Value");
                itemPicker.Focus();
            });
        }

        private void PhoneNumberTypeButton_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // This follows the same sequence as the other handlers: set the target, swap the
                // items, set the title and binding, then open the picker.
                pickerTarget = phoneNumberTypeInput;
                itemPicker.ItemsSource = phoneNumberTypes;
                itemPicker.Title = AppResources.ContactInformation_Label_PhoneNumberType;
                itemPicker.ItemDisplayBinding = new Binding("Value");
                itemPicker.Focus();
            });
        }
    }
}
