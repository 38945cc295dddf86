/*
 * Sets up a grid-based control whose label style, column widths, font size and margins are chosen
 * per device idiom in code. The constructor first builds a label style, then loads the XAML
 * layout, then calls AdaptForIdiom, which applies that style and the idiom values to the named
 * elements. Command, CommandParameter, Text, ButtonHeight and LabelAutomationId are bindable
 * properties that only store values here; nothing in this class reads them.
 */
using System.Windows.Input;
using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls {
  public partial class SendCalvovoInfoButton : Grid, IAdaptForIdiom {
    /// <summary>
    /// Built once per instance in the constructor, so every AdaptForIdiom call reapplies the same
    /// style object.
    /// </summary>
    private Style buttonStyle;

    #region Initialization logic
    /// <summary>
    /// Constructor, which initializes the XAML layout and adjusts it to the screen idiom.
    /// </summary>
    public SendCalvovoInfoButton()
    {
      // Must exist before AdaptForIdiom runs below, otherwise the first call would set text.Style
      // to null.
      buttonStyle = new Style(typeof(Label))
      {
        Setters = {
          new Setter {
            Property = Label.TextColorProperty,
            Value = Colors.Slate
          },
          new Setter   {
            Property = Label.FontFamilyProperty,
            Value = Fonts.OpenSansBold
          }
        }
      };

      // InitializeComponent creates the named elements that AdaptForIdiom writes to, so it has to
      // run first.
      InitializeComponent();
      AdaptForIdiom();
    }

    //--> Binding part related methods
    #region Bindable properties
    public static readonly BindableProperty CommandProperty =
      BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(SendCalvovoInfoButton), null, BindingMode.OneWay);

    public static readonly BindableProperty CommandParameterProperty =
      BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(SendCalvovoInfoButton), null, BindingMode.OneWay);

    public static readonly BindableProperty TextProperty =
      BindableProperty.Create(nameof(Text), typeof(string), typeof(SendCalvovoInfoButton), null, BindingMode.OneWay);

    /// <summary>
    /// The default is 0d rather than null because the property type is double, which the getter
    /// casts to.
    /// </summary>
    public static readonly BindableProperty ButtonHeightProperty =
      BindableProperty.Create(nameof(ButtonHeight), typeof(double), typeof(SendCalvovoInfoButton), 0d, BindingMode.OneWay);

    public static readonly BindableProperty LabelAutomationIdProperty =
      BindableProperty.Create(nameof(LabelAutomationId), typeof(string), typeof(SendCalvovoInfoButton), null, BindingMode.OneWay);

    /// <summary>
    /// Automation identifier of the label.
    /// </summary>
    /// <value>The label automation identifier.</value>
    public string LabelAutomationId
    {
      get {
        return (string)GetValue(LabelAutomationIdProperty);
      }
      set {
        SetValue(LabelAutomationIdProperty, value);
      }
    }

    /// <summary>
    /// Command to trigger.
    /// </summary>
    public ICommand Command {
      get {
        return (ICommand)GetValue(CommandProperty);
      }
      set {
        SetValue(CommandProperty, value);
      }
    }

    /// <summary>
    /// Property to pass as only parameter in the Command parameter.
    /// </summary>
    /// <value>The command parameter.</value>
    public object CommandParameter {
      get {
        return GetValue(CommandParameterProperty);
      }
      set {
        SetValue(CommandParameterProperty, value);
      }
    }

    /// <summary>
    /// Text shown on the button.
    /// </summary>
    /// <value>The text.</value>
    public string Text {
      get {
        return (string)GetValue(TextProperty);
      }
      set {
        SetValue(TextProperty, value);
      }
    }

    /// <summary>
    /// Property used to make the button of the specific height.
    /// </summary>
    /// <value>The height of the button.</value>
    public double ButtonHeight {
      get {
        return (double)GetValue(ButtonHeightProperty);
      }
      set {
        SetValue(ButtonHeightProperty, value);
      }
    }
    #endregion

    /// <summary>
    /// Adapts the use control for screen idiom.
    /// </summary>
    public void AdaptForIdiom()
    {
      text.Style = buttonStyle;

      dropShadow.BorderColor = Colors.CalvovoSkyLight5;

      // Star weights are relative to col1's single star: on phones col0 gets 0.25 / 1.25 = 20% of
      // the star-sized width, and on tablets 0.15 / 1.15, about 13%.
      col0.Width = new OnIdiomExtended<GridLength>
      {
        SmallPhone = new GridLength(0.25, GridUnitType.Star),
        Phone = new GridLength(0.25, GridUnitType.Star),
        SmallTablet = new GridLength(0.2, GridUnitType.Star),
        Tablet = new GridLength(0.15, GridUnitType.Star)
      };

      col1.Width = new OnIdiomExtended<GridLength>
      {
        SmallPhone = GridLength.Star,
        Phone = GridLength.Star,
        Tablet = GridLength.Star
      };

      // Fixed widths in device-independent units, not star-sized, so this column does not grow
      // with the screen.
      col2.Width = new OnIdiomExtended<GridLength>
      {
        SmallPhone = new GridLength(20.5),
        Phone = new GridLength(22.5),
        Tablet = new GridLength(40.5)
      };

      // The tablet size scales with screen width: a screen 1024 units wide gives 0.021484375 ×
      // 1024 = 22.
      text.FontSize = new OnIdiomExtended<double>
      {
        SmallPhone = 14,
        Phone = 15,
        Tablet = 0.021484375 * CrossDisplay.ScreenWidth
      };

      // The two-argument Thickness sets no horizontal margin and equal top and bottom margins of
      // 14 or 20.
      text.Margin = new OnIdiomExtended<Thickness>
      {
        SmallPhone = new Thickness(0, 14),
        Phone = new Thickness(0, 14),
        Tablet = new Thickness(0, 20)
      };

      // Only the right margin is set, insetting arrow from the right edge.
      arrow.Margin = new OnIdiomExtended<Thickness>
      {
        SmallPhone = new Thickness(0, 0, 10.5, 0),
        Phone = new Thickness(0, 0, 11.5, 0),
        Tablet = new Thickness(0, 0, 14.5, 0)
      };
    }
    #endregion
  }
}
