/*
 * Exposes the photo size for the review photos page. The default is 160 by 170, and where
 * AdaptForTablet runs it becomes a fifth of the screen's width and height.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.App.Customer.Views.Extensions;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views
{
    public partial class ReviewPhotosPage : ContentPage, IAdaptForIdiomComplex
    {
        double photoWidth = 160;
        public double PhotoWidth
        {
            get { return photoWidth; }
        }

        double photoHeight = 170;
        public double PhotoHeight
        {
            get { return photoHeight; }
        }

        public ReviewPhotosPage()
        {
            // The adaptation runs both before and after InitializeComponent. PhotoWidth and
            // PhotoHeight raise no change notification, so a reader sees only the values set
            // before it reads them.
            this.AdaptForIdiomComplex();
            InitializeComponent();
            this.AdaptForIdiomComplex();
            CrossDisplay.AddSafeAreaPadding(this);
        }

        public void AdaptForIdiom()
        {

        }

        public void AdaptForPhone()
        {

        }

        public void AdaptForSmallPhone()
        {

        }

        public void AdaptForSmallTablet()
        {

        }

        public void AdaptForTablet()
        {
            // A 1024 by 1366 screen gives 204.8 by 273.2.
            photoWidth = .2 * CrossDisplay.ScreenWidth;
            photoHeight = .2 * CrossDisplay.ScreenHeight;
        }

        protected override void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }
    }
}
