/*
 * Sizes the page's images from screen height per device idiom and adds safe-area margins, once,
 * after the XAML loads.
 */
using Xamarin.Forms;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views
{
	/// <summary>
	/// Activation page
	/// </summary>	
	public partial class ActivationPage : ContentPage, IAdaptForIdiom
	{
		#region Constructors

		/// <summary>
		/// Default constructor, instantiate the view.
		/// </summary>
		public ActivationPage()
		{
			this.InitializeComponent();
            // Must follow InitializeComponent, which creates innerGrid and actionButton that this
            // method reads.
            this.AdaptForIdiom();
        }

		#endregion

        #region Public Methods

        public void AdaptForIdiom()
        {
            // The image side scales with screen height: on an 800-tall screen it is 41.92 on
            // phones and 33.92 on tablets.
            var imagesFontSize = new OnIdiomExtended<double>()
            {
                SmallPhone = 0.0524 * CrossDisplay.ScreenHeight, 
                Phone = 0.0524 * CrossDisplay.ScreenHeight,
                Tablet = 0.0424 * CrossDisplay.ScreenHeight
            };

            // Only direct Image children of innerGrid are resized; nested images keep their size.
            foreach (var item in innerGrid.Children)
            {
                if (item is Image image)
                {
                    image.WidthRequest = imagesFontSize;
                    image.HeightRequest = imagesFontSize;
                }
            }

            // The button takes only the last flag, the content the first three.
            CrossDisplay.AddSafeAreaMargin(this.actionButton, false, false, false, true);
            CrossDisplay.AddSafeAreaMargin(this.Content, true, true, true, false);
        }

        #endregion
	}
}
