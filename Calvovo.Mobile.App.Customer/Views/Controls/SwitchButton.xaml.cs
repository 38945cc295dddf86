/*
 * A toggle row whose height, icon and text scale with screen width, and whose IsToggled state
 * follows a horizontal pan. The running pan offset is kept in a field, and its sign decides the
 * state when the gesture completes. The label's automation id is derived from the control's own.
 */
using System;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.IServices.Common.Views;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{

public partial class SwitchButton : CommandableGrid, IAdaptForIdiom
{
    /// <summary>
    /// Latest total pan offset. Only its sign is read, when the gesture completes.
    /// </summary>
    private double panPositionX = 0;
    
    public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource), typeof(ImageSource), typeof(SwitchButton), null, BindingMode.OneWay);
    public ImageSource IconSource
    {
        get
        {
            return (ImageSource)GetValue(IconSourceProperty);
        }

        set
        {
            SetValue(IconSourceProperty, value);
        }
    }

    /// <summary>
    /// Two-way by default, so a change made by a pan flows back to the bound source.
    /// </summary>
    public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(SwitchButton), false, BindingMode.TwoWay);
    public bool IsToggled
    {
        get
        {
            // Reads the stored value through its string form. Any value whose ToString is "true"
            // in any letter case counts as toggled; null and every other value count as false.
            return (GetValue(IsToggledProperty)?.ToString() ?? bool.FalseString).ToLower().Equals(bool.TrueString.ToLower());
        }

        set
        {
            SetValue(IsToggledProperty, value);
        }
    }

    public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(SwitchButton), null, BindingMode.OneWay);
    public string Text
    {
        get
        {
            return (string)GetValue(TextProperty);
        }

        set
        {
            SetValue(TextProperty, value);
        }
    }

    /// <summary>
    /// Hides an inherited DesignHeight. Being static, it is resolved once for the whole type.
    /// </summary>
    new public static readonly double DesignHeight = new OnIdiomExtended<double>
    {
        SmallPhone = 43,
        Phone = 57,
        SmallTablet = 80,
        Tablet = 95,
    };

    public SwitchButton()
    {
        InitializeComponent();

        AdaptForIdiom();
    }

    public void AdaptForIdiom()
    {
        var displaySize = CrossDisplay.ScreenWidth * DesignHeight / SizingUtilities.DesignWidth;
        // This equals ScreenWidth / DesignWidth, because the design height cancels out. On a
        // screen twice the design width, a Phone row is 114 high and the icon and text are scaled
        // by 2.
        var scaleFactor = displaySize / DesignHeight;

        HeightRequest = displaySize;
        Padding = BenefitDetailPage.CommonHorizontalMargin;

        col1.Width = BenefitDetailPage.ContentWidthRatio * new OnIdiomExtended<double>
        {
            SmallPhone = 32.3,
            Phone = 36,
            SmallTablet = 43.2,
            Tablet = 59.2,
        };

        if(Device.RuntimePlatform.Equals("iOS"))
        {
            toggle.Scale = 0.9;
        }
        else
        {
            bottomLine.TranslationY = -2;
        }

        icon.HeightRequest = scaleFactor * new OnIdiomExtended<double>
        {
            SmallPhone = 18.5,
            Phone = 21,
            SmallTablet = 26,
            Tablet = 34.63,
        };
        // Keeps the icon's width-to-height proportion, so an icon 21 high becomes 24 wide.
        icon.WidthRequest = icon.HeightRequest / 0.875;
        label.FontSize = scaleFactor * new OnIdiomExtended<double>
        {
            SmallPhone = 12,
            Phone = 15,
            SmallTablet = 22,
            Tablet = 24,
        };
    }

    protected override void OnBindingContextChanged()
    {
        base.OnBindingContextChanged();

        // Sets the label id only when the label has none and the control has one; a control id of
        // "Switch" gives "Switch_Label".
        if(string.IsNullOrWhiteSpace(label.AutomationId) && !string.IsNullOrWhiteSpace(AutomationId))
        {
            label.AutomationId = $"{AutomationId}_Label";
        }
    }

    private void Handle_PanUpdated(object sender, PanUpdatedEventArgs e)
    {
        switch (e.StatusType)
        {
            case GestureStatus.Running:
                panPositionX = e.TotalX;
                break;

            case GestureStatus.Completed:
                // Only the last Running offset counts. A pan that ends right of its start turns
                // the switch on; one that ends left, or has no Running update, turns it off.
                IsToggled = panPositionX > 0;
                panPositionX = 0;
                break;

            case GestureStatus.Canceled:
                panPositionX = 0;
                break;
        }
    }
}

}
