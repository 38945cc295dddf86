/*
 * Styles a message-history cell entirely in code when the cell is constructed. Margins, spacing,
 * the separator and two label styles are computed from the width ratio and the device idiom. Sizes
 * are first resolved to plain numbers per idiom and then combined into thicknesses. The labels'
 * appearance is set by building a Style from setters rather than by setting properties one by one.
 */
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{

public partial class MessageHistoryCell : TransparentViewCell, IAdaptForIdiom
{
    public MessageHistoryCell()
    {
        // Creates the named elements that AdaptForIdiom then writes to.
        InitializeComponent();

        AdaptForIdiom();
    }

    public void AdaptForIdiom()
    {
        //Container values
        double stackMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            // The negative phone value pulls the grid outward past its container's sides, while
            // tablets get wide side insets.
            Phone = -10,
            SmallTablet = 90,
            Tablet = 120
        };

        double gridMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            Phone = 5,
            Tablet = 15
        };

        double textMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            Phone = 30,
            SmallTablet = 40,
            Tablet = 50
        };
        double gridHeaderMargin = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            Phone = 15,
            Tablet = 30
        };

        //Setting container values
        dropShadow.BorderColor = Colors.CalvovoSkyLight5;
        dropShadow.Margin = new Thickness(0);
        dropShadow.Padding = new Thickness(0);

        // Every listed idiom gets the same Thickness(horizontal, vertical), with stackMargin on
        // both sides and gridMargin on top and bottom. At a ratio of 1.5 on a Tablet these are 180
        // and 22.5.
        gridContainer.Margin = new OnIdiomExtended<Thickness>
        {
            Phone = new Thickness(stackMargin, gridMargin),
            SmallTablet = new Thickness(stackMargin, gridMargin),
            Tablet = new Thickness(stackMargin, gridMargin)
        };

        // textMargin goes to the left and right of the stack, and gridHeaderMargin to its top and
        // bottom.
        mainStack.Margin = new OnIdiomExtended<Thickness>
        {
            Phone = new Thickness(textMargin, gridHeaderMargin),
            Tablet = new Thickness(textMargin, gridHeaderMargin),
        };

        //Spacing values
        mainStack.Spacing = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
        {
            Phone = 5,
            Tablet = 10
        };

        //Received time
        labelReceived.Style = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter
                {
                    Property = Label.VerticalTextAlignmentProperty,
                    Value = TextAlignment.Center
                },
                new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Colors.Slate
                },
                new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = Fonts.OpenSansSemiBold
                },
                new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
                    {
                        // Resolved once when the style is built; a Tablet at ratio 1.5 gets a size
                        // of 24.
                        Phone = 13,
                        Tablet = 16
                    }
                }
            }
        };

        //Seperator
        boxviewSeparator.BackgroundColor = Colors.CloudyBlue;
        // The one-unit separator height is the only nonzero size here that is not multiplied by
        // the width ratio.
        boxviewSeparator.HeightRequest = 1;

        //Message text
        labelMessage.Style = new Style(typeof(Label))
        {
            Setters =
            {
                new Setter
                {
                    Property = Label.VerticalTextAlignmentProperty,
                    Value = TextAlignment.Center
                },
                new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = Colors.BlueGrey
                },
                new Setter
                {
                    Property = Label.FontFamilyProperty,
                    Value = Fonts.OpenSansRegular
                },
                new Setter
                {
                    Property = Label.FontSizeProperty,
                    Value = SizingUtilities.WidthRatio * new OnIdiomExtended<double>
                    {
                        // The message text uses the regular weight and a larger size than the
                        // received time, 14 against 13 on phones and 18 against 16 on tablets,
                        // before scaling.
                        Phone = 14,
                        Tablet = 18
                    }
                }
            }
        };
    }
}

}
