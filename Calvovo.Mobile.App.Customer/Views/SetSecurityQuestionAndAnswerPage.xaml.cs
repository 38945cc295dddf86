/*
 * Applies safe-area spacing to a page after its XAML loads, and holds two shared keyboard
 * instances.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class SetSecurityQuestionAndAnswerPage : ContentPage, IAdaptForIdiom
    {
        public SetSecurityQuestionAndAnswerPage()
        {
            InitializeComponent();
            AdaptForIdiom();
        }

        public void AdaptForIdiom()
        {
            // Only the action button gets the bottom inset; the content gets the other three
            // sides.
            CrossDisplay.AddSafeAreaMargin(actionButton, false, false, false, true); // Bottom

            CrossDisplay.AddSafeAreaMargin(Content, true, true, true, false);
        }
    }

    /// <summary>
    /// Created once and reused: one keyboard capitalizes sentences, the other sets no flags.
    /// </summary>
    public static class Keyboards
    {
        public static readonly Keyboard CapitalizeSentence = Keyboard.Create(KeyboardFlags.CapitalizeSentence);
        public static readonly Keyboard None = Keyboard.Create(KeyboardFlags.None);
    }
}
