/*
 * Paints a box view's background with a two-colour linear gradient built from the element's start
 * colour, end colour and direction. The drawable is rebuilt from scratch and set as the background
 * whenever an element is attached or any of those three properties changes. The field holds only
 * the latest drawable.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using AColor = Android.Graphics.Color;

namespace Calvovo.Mobile.IServices.Common.Droid.Renderers
{
    public class SimpleLinearGradientBoxRenderer : BoxRenderer
    {
        /// <summary>
        /// The current background drawable; it is cleared when the old element detaches so nothing
        /// carries over to the new one.
        /// </summary>
        private GradientDrawable gradientLayer;

        public SimpleLinearGradientBoxRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<BoxView> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                gradientLayer = null;
            }

            if (e.NewElement != null)
            {
                UpdateGradientLayer(e.NewElement as SimpleLinearGradientBox);
                // Runs after the update so the background is always the drawable just built.
                SetBackground(gradientLayer);
            }
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName.Equals(SimpleLinearGradientBox.StartColorProperty.PropertyName) ||
                e.PropertyName.Equals(SimpleLinearGradientBox.EndColorProperty.PropertyName) ||
                e.PropertyName.Equals(SimpleLinearGradientBox.GradientDirectionProperty.PropertyName))
            {
                // The same rebuild as on attach, so a change to one colour also keeps the other
                // colour and the direction.
                UpdateGradientLayer(Element as SimpleLinearGradientBox);
                SetBackground(gradientLayer);
            }
        }

        /// <summary>
        /// Colours are converted to Android ARGB integers, start first, so the start colour sits at
        /// the tail of the orientation and the end colour at its head. With TopBottom, a red start
        /// and a blue end give red at the top and blue at the bottom. Each enum member maps to the
        /// Android orientation of the same name, and any other value keeps the default, bottom-left
        /// to top-right.
        /// </summary>
        private void UpdateGradientLayer(SimpleLinearGradientBox element)
        {
            var gradientDrawableOrientation = GradientDrawable.Orientation.BlTr;
            int[] colors = new[] { element.StartColor.ToAndroid().ToArgb(), element.EndColor.ToAndroid().ToArgb() };
            switch (element.GradientDirection)
            {
                case GradientOrientation.BLTR:
                    gradientDrawableOrientation = GradientDrawable.Orientation.BlTr;
                    break;
                case GradientOrientation.BottomTop:
                    gradientDrawableOrientation = GradientDrawable.Orientation.BottomTop;
                    break;
                case GradientOrientation.BRTL:
                    gradientDrawableOrientation = GradientDrawable.Orientation.BrTl;
                    break;
                case GradientOrientation.LeftRight:
                    gradientDrawableOrientation = GradientDrawable.Orientation.LeftRight;
                    break;
                case GradientOrientation.RightLeft:
                    gradientDrawableOrientation = GradientDrawable.Orientation.RightLeft;
                    break;
                case GradientOrientation.TLBR:
                    gradientDrawableOrientation = GradientDrawable.Orientation.TlBr;
                    break;
                case GradientOrientation.TopBottom:
                    gradientDrawableOrientation = GradientDrawable.Orientation.TopBottom;
                    break;
                case GradientOrientation.TRBL:
                    gradientDrawableOrientation = GradientDrawable.Orientation.TrBl;
                    break;
            }
            gradientLayer = new GradientDrawable(gradientDrawableOrientation, colors);
        }
    }
}
