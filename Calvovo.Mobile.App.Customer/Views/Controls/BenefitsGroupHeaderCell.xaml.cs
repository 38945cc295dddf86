using Calvovo.Mobile.App.Customer.Views.Abstractions;
using Xamarin.Forms;

namespace Calvovo.Mobile.App.Customer.Views.Controls
{
  public partial class BenefitsGroupHeaderCell: TransparentViewCell, IAdaptForIdiom {
    #region Initialization logic
    /// <summary>
    /// Constructor, which initializes the XAML layout and adjusts it to the screen idiom.
    /// </summary>
    public BenefitsGroupHeaderCell()
    {
      InitializeComponent();
      // Must follow InitializeComponent, since it sets up the named container, label and image
      // created there.
      AdaptForIdiom();
    }

    //--> Binding part related methods
    #region Bindable properties
    public static readonly BindableProperty CommandContextProperty =
      BindableProperty.Create(nameof(CommandContext), typeof(object), typeof(BenefitsGroupHeaderCell), null, BindingMode.OneWay);

    /// <summary>
    /// Changing IsFirst reruns AdaptForIdiom, so the height and y positions gain or drop the shadow
    /// offset.
    /// </summary>
    public static readonly BindableProperty IsFirstProperty =
      BindableProperty.Create(nameof(IsFirst), typeof(bool), typeof(BenefitsGroupHeaderCell), false, BindingMode.OneWay,
        propertyChanged: (bindable, oldValue, newValue) => (bindable as BenefitsGroupHeaderCell).AdaptForIdiom());

    /// <summary>
    /// Outer context of the cell.
    /// </summary>
    /// <value>The command context.</value>
    public object CommandContext
    {
      get => GetValue(CommandContextProperty);
      set => SetValue(CommandContextProperty, value);
    }

   /// <summary>
   /// Use this property to check if this group is the first.
   /// </summary>
   /// <value><c>true</c> if this instance is first; otherwise, <c>false</c>.</value>
    public bool IsFirst
    {
      get => (bool)GetValue(IsFirstProperty);
      set => SetValue(IsFirstProperty, value);
    }
    #endregion
    /// <summary>
    /// Adapts the use control for screen idiom.
    /// </summary>
    public void AdaptForIdiom()
    {
      // pad the header
      groupHeaderContainer.Padding = BenefitsPage.CommonHorizontalMargin;

      // add the bottom padding of the header
      groupHeaderContainer.Padding = new OnIdiomExtended<Thickness>
      {
        SmallPhone = new Thickness(groupHeaderContainer.Padding.Left, 0, groupHeaderContainer.Padding.Right, 4.4),
        Phone= new Thickness(groupHeaderContainer.Padding.Left, 0, groupHeaderContainer.Padding.Right, 4.6),
        Tablet= new Thickness(groupHeaderContainer.Padding.Left, 0, groupHeaderContainer.Padding.Right, 0)
      };

      // compute the height
      var shadowHeight = this.IsFirst ? BenefitsPage.HeaderShadowHeight : 0;

      // Needs the bottom padding assigned above. On a phone: 48.1 + 4.6 = 52.7.
      var height = new OnIdiomExtended<double>
      {
        SmallPhone = 35.6 + groupHeaderContainer.Padding.Bottom,
        Phone = 48.1 + groupHeaderContainer.Padding.Bottom,
        Tablet = 0.05786 * CrossDisplay.ScreenHeight + groupHeaderContainer.Padding.Bottom
      };

      // The first header is shorter by the shadow height. The y positions below drop by the same
      // amount, keeping their distance from the bottom.
      this.Height = height - shadowHeight;

      // group header font
      var groupHeaderFontSize = new OnIdiomExtended<double>
      {
        SmallPhone = 17,
        Phone = 22,
        Tablet = 0.02545 * CrossDisplay.ScreenHeight
      };
      var groupHeaderYPosition = new OnIdiomExtended<double>
      {
        SmallPhone = 12.9,
        Phone = 19.6,
        Tablet = 0.02372 * CrossDisplay.ScreenHeight
      } - shadowHeight; // reduce to compensate for the reduced height

      // apply changes
      groupHeaderLabel.FontSize = new OnIdiomExtended<double>
      {
        SmallPhone = 12,
        Phone = 16,
        Tablet = 0.01871 * CrossDisplay.ScreenHeight
      };
      // With these flags, x 0 and width 1 span the full width. The y and height stay absolute, and
      // the height is groupHeaderFontSize (22 on a phone), not the label's 16.
      AbsoluteLayout.SetLayoutBounds(groupHeaderLabel, new Rectangle(x: 0, y: groupHeaderYPosition, width: 1d, height: groupHeaderFontSize));
      AbsoluteLayout.SetLayoutFlags(groupHeaderLabel, AbsoluteLayoutFlags.XProportional | AbsoluteLayoutFlags.WidthProportional);

      // group header image width and height
      var groupHeaderToggleImageSize = new OnIdiomExtended<double>
      {
        SmallPhone = 12.37,
        Phone = 15,
        Tablet = 0.0182 * CrossDisplay.ScreenHeight
      };
      var toggleImageYPosition = new OnIdiomExtended<double>
      {
        SmallPhone = 15.2,
        Phone = 23.6,
        Tablet = 0.02859 * CrossDisplay.ScreenHeight
      } - shadowHeight; // reduce to compensate for the reduced height

      // x 1 is proportional, placing the image at the right edge. The width and height are
      // absolute and equal, so the image is square.
      AbsoluteLayout.SetLayoutBounds(groupHeaderToggleImage, new Rectangle(x: 1, y: toggleImageYPosition, width: groupHeaderToggleImageSize, height:groupHeaderToggleImageSize));
      AbsoluteLayout.SetLayoutFlags(groupHeaderToggleImage, AbsoluteLayoutFlags.XProportional);

      // set the transparent background
      groupHeaderContainer.BackgroundColor = Color.Transparent;
      // Both the container and the cell's view are cleared so whatever lies behind the list shows
      // through.
      this.BenefitsGroupHeaderCellName.View.BackgroundColor = Color.Transparent;
    }
    #endregion
  }
}
