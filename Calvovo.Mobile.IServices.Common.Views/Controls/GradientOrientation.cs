namespace Calvovo.Mobile.IServices.Common.Views.Controls
{
    /// <summary>
    /// Stores Gradient Orientation for easy access from XAML.
    /// </summary>
    public enum GradientOrientation
    {
        /// <summary>
        /// Implicit values run from 0 in this order, so reordering renumbers members.
        /// </summary>
        BottomLeftTopRight,
        BottomTop,
        BottomRightTopLeft,
        LeftRight,
        RightLeft,
        TopLeftBottomRight,
        TopBottom,
        TopRightBottomLeft
    }
}
