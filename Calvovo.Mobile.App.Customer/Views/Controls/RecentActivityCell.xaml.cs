/*
 * Styles a recent-activity card per device idiom and removes the top spacing from the first card
 * in a list. Screen-to-design ratios are computed once per instance from CrossDisplay and used for
 * tablet sizes, while most phone values stay unscaled. AdaptForIdiom runs from the constructor
 * after InitializeComponent and sets the margins, shadow, fonts and separator, then applies the
 * IsFirst margin. Later changes to IsFirst reapply that margin through the property's change
 * callback.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Calvovo.Mobile.App.Customer.Views.Abstractions;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
	public partial class RecentActivityCell : TransparentViewCell, IAdaptForIdiom
	{
        /// <summary>
        /// The change callback lets a binding that marks a cell as first update the outer margin
        /// right away.
        /// </summary>
        public static readonly BindableProperty IsFirstProperty =
            BindableProperty.Create("IsFirst",
            typeof(bool),
            typeof(RecentActivityCell),
            false,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) =>
            {
                var control = (RecentActivityCell)bindable;
                control.OnIsFirstPropertyChanged();
            });

        /// <summary>
        /// Field initializers run before the constructor body, so these ratios are ready when
        /// AdaptForIdiom runs; for example, a width ratio of 1.5 turns the tablet's 200 side margin
        /// into 300.
        /// </summary>
        private double adaptedWidth = CrossDisplay.ScreenWidth / SizingUtilities.DesignWidth;
        private double adaptedHeight = CrossDisplay.ScreenHeight / SizingUtilities.DesignHeight;

		public RecentActivityCell()
		{
			InitializeComponent();
            AdaptForIdiom();
		}

        public bool IsFirst
        {
            get
            {
                return (bool)GetValue(IsFirstProperty);
            }
            set
            {
                SetValue(IsFirstProperty, value);
            }
        }

        private void OnIsFirstPropertyChanged()
        {
            // This is the top gap between cards and is zeroed for the first cell. The bottom gap
            // keeps its idiom value either way, so a first phone cell gets (0, 0, 0, 10).
            double topMargin = new OnIdiomExtended<double>()
            {
                SmallPhone = 6f,
                Phone = 10f,
                Tablet = 15f
            };
            if(IsFirst)
            {
                topMargin = 0.0;
            }
            // Only the tablet top margin is scaled by the width ratio: 15 becomes 22.5 when
            // adaptedWidth is 1.5.
            outerContainer.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0f, topMargin, 0f, 6),
                Phone = new Thickness(0f, topMargin, 0f, 10),
                Tablet = new Thickness(0f, (topMargin * this.adaptedWidth), 0f, 15)
            };
        }

        public void AdaptForIdiom()
        {
            container.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(30.5 * (double)this.adaptedWidth, 12, 30.5 * (double)this.adaptedWidth, 15.4),
                Phone = new Thickness(30.5 * (double)this.adaptedWidth, 12, 30.5 * (double)this.adaptedWidth, 15.4),
                Tablet = new Thickness(200 * adaptedWidth, 32, 200 * adaptedWidth, 32)
            };

            // The initial margin is set here because the change callback fires only when IsFirst
            // changes, so a cell left at the default false would otherwise get no outer margin.
            OnIsFirstPropertyChanged();

            frame.ShadowBlur = new OnIdiomExtended<float>
            {
                SmallPhone = 3.0f,
                Phone = 6.0f,
                Tablet = 15.0f * (float)this.adaptedHeight
            };

            dateLabel.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 4.5),
                Phone = new Thickness(0, 0, 0, 4.5),
                Tablet = new Thickness(0, 0, 0, 6.5)
            };

            separatorLine.Margin = new OnIdiomExtended<Thickness>
            {
                SmallPhone = new Thickness(0, 0, 0, 6.5),
                Phone = new Thickness(0, 0, 0, 8.5),
                Tablet = new Thickness(0, 0, 0, 10.5)
            };

            dateLabel.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 12,
                Phone = 12,
                Tablet = 16
            };

            descriptionLabel.FontSize = new OnIdiomExtended<double>
            {
                SmallPhone = 13,
                Phone = 15,
                Tablet = 26 * (double)adaptedHeight
            };

            separatorLine.HeightRequest = new OnIdiomExtended<double>
            {
                SmallPhone = 1,
                Phone = 1,
                Tablet = 2
            };
        }
	}
}
