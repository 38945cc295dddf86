/*
 * Busy overlay that fades in over 250 ms when it becomes visible and fades out when it is hidden.
 * The enabled flag records that a fade-in started, so a hide only fades out after one.
 */
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusyIndicator : ContentView
    {
        bool enabled;

        public BusyIndicator()
        {
            InitializeComponent();

            // Margin on every side is 40% of the screen width; on a 400-wide screen that is 160.
            activityIndicator.Margin = new Thickness(CrossDisplay.ScreenWidth * 0.4);

            if (IsVisible)
                Task.Run(async () => await Enable());
        }

        protected override async void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);

            if (propertyName == nameof(IsVisible))
            {
                if (IsVisible)
                    await Enable();
                else if (enabled)
                    await Disable();
            }
        }

        async Task Enable()
        {
            enabled = true;
            await this.FadeTo(1, 250, Easing.CubicOut);
        }

        async Task Disable()
        {
            await this.FadeTo(0, 250, Easing.CubicIn);
            enabled = false;
        }
    }
}
