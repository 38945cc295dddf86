/*
 * Builds the set-new-password page from XAML and then changes it. The message label's text is
 * rebuilt as two spans so the second part shows in a semibold font, and safe-area margins are
 * split between the action button and the content.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class SetNewPasswordPage : ContentPage, IAdaptForIdiom
	{

        public SetNewPasswordPage ()
		{
			InitializeComponent ();
            AdaptForIdiom();
		}

        public void AdaptForIdiom()
        {
         
            // Must run after InitializeComponent, because the first span copies the label's own
            // font, size and text so that part keeps its look.
            messageLabel.FormattedText = new FormattedString
            {
                Spans = { 
                    new Span{
                        FontFamily = messageLabel.FontFamily,
                        FontSize = messageLabel.FontSize,
                        Text = messageLabel.Text
                    },
                    new Span{ FontFamily = Fonts.OpenSansSemiBold, FontSize = messageLabel.FontSize, Text = " https://services.example"}
                }
            };

            // The button gets only the bottom inset and the content gets the other three edges, so
            // each inset is added once.
            CrossDisplay.AddSafeAreaMargin(actionButton, false, false, false, true);
            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, false);
            
        }
      
    }
}
