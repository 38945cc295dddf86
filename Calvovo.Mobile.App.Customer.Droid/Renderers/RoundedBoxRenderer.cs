/*
 * Draws a RoundedBox with its own GradientDrawable. For each new element a layer is created,
 * filled with the background color, given an optional border, shaped by per-corner radii and set
 * as the renderer's background. Property changes then update that same layer in place. Corner
 * properties go through UpdateCornerRadius, and color or border properties go through
 * UpdateCustomLayerBackgroundColor. Corners left out of RoundedCorners stay square.
 */
using System;
using System.ComponentModel;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Point = Xamarin.Forms.Point;

[assembly: ExportRenderer(typeof(RoundedBox), typeof(RoundedBoxRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    public class RoundedBoxRenderer : BoxRenderer
    {
        #region Fields

        /// <summary>
        /// Created in OnElementChanged; both update methods write into this drawable, so they rely
        /// on a new element having been set first.
        /// </summary>
        private Android.Graphics.Drawables.GradientDrawable customLayer;

        #endregion

        #region Constructor

        /// <summary>
        /// The parameterless form falls back to the application context.
        /// </summary>
        public RoundedBoxRenderer() : base(Android.App.Application.Context)
        {
        }

        public RoundedBoxRenderer(Android.Content.Context context) : base(context)
        {
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                customLayer?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                // A new layer per element, so radii and stroke from a previous element do not
                // carry over.
                customLayer = new Android.Graphics.Drawables.GradientDrawable();

                UpdateCustomLayerBackgroundColor();
                UpdateCornerRadius();
                // Later property changes mutate this same drawable, so the background is not set
                // again.
                this.SetBackground(customLayer);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName.Equals(RoundedBox.CornerRadiusProperty.PropertyName)
                || e.PropertyName.Equals(RoundedBox.RoundedCornersProperty.PropertyName))
            {
                UpdateCornerRadius();
            }
            else if (e.PropertyName.Equals(VisualElement.BackgroundColorProperty.PropertyName)
                     || e.PropertyName.Equals(RoundedBox.BorderColorProperty.PropertyName)
                     || e.PropertyName.Equals(RoundedBox.BorderWidthProperty.PropertyName))
            {
                UpdateCustomLayerBackgroundColor();
            }
        }

        private void UpdateCornerRadius()
        {
            if (Element is RoundedBox roundedBox)
            {
                // SetCornerRadii takes four x/y pairs in the order top-left, top-right,
                // bottom-right, bottom-left; entries left at 0 keep that corner square. For
                // example, CornerRadius 8 at density 2 with TopLeft | BottomRight gives
                // [16,16,0,0,16,16,0,0].
                var cornersRadius = new float[8];

                if (roundedBox.RoundedCorners.HasFlag(RoundedBox.BoxCorners.TopLeft))
                {
                    cornersRadius[0] = Context.ToPixels(roundedBox.CornerRadius);
                    cornersRadius[1] = Context.ToPixels(roundedBox.CornerRadius);
                }

                if (roundedBox.RoundedCorners.HasFlag(RoundedBox.BoxCorners.TopRight))
                {
                    cornersRadius[2] = Context.ToPixels(roundedBox.CornerRadius);
                    cornersRadius[3] = Context.ToPixels(roundedBox.CornerRadius);
                }

                if (roundedBox.RoundedCorners.HasFlag(RoundedBox.BoxCorners.BottomRight))
                {
                    cornersRadius[4] = Context.ToPixels(roundedBox.CornerRadius);
                    cornersRadius[5] = Context.ToPixels(roundedBox.CornerRadius);
                }

                if (roundedBox.RoundedCorners.HasFlag(RoundedBox.BoxCorners.BottomLeft))
                {
                    cornersRadius[6] = Context.ToPixels(roundedBox.CornerRadius);
                    cornersRadius[7] = Context.ToPixels(roundedBox.CornerRadius);
                }

                customLayer.SetCornerRadii(cornersRadius);
            }
        }

        private void UpdateCustomLayerBackgroundColor()
        {
            if (Element is RoundedBox roundedBox)
            {
                // The stroke is applied only for a positive width and a non-default color. Width
                // is converted to pixels and truncated, so 1.5 at density 2.625 is 3.94 px, stored
                // as 3.
                customLayer.SetColor(roundedBox.BackgroundColor.ToAndroid());

                if (roundedBox.BorderWidth > 0 && !roundedBox.BorderColor.Equals(Color.Default))
                {
                    customLayer.SetStroke((int)Context.ToPixels(roundedBox.BorderWidth), roundedBox.BorderColor.ToAndroid());
                }
            }
        }

        #endregion
    }
}
