/*
 * Draws the native button for a CustomButton. OnElementChanged builds a solid rounded background
 * with a border, an optional two-color gradient, the content gravity and a text color list for
 * pressed and disabled states. It then turns off all-caps text and the press elevation.
 * OnElementPropertyChanged reruns only the builder that matches the changed property. The solid
 * fill goes on the native Control, while the gradient goes on the renderer view that hosts it. The
 * builders skip their work, or fall back to defaults, when the element is not a CustomButton.
 */
using System;
using System.ComponentModel;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ButtonRenderer = Xamarin.Forms.Platform.Android.ButtonRenderer;

[assembly: ExportRenderer(typeof(CustomButton), typeof(CustomButtonRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{

    public class CustomButtonRenderer : ButtonRenderer
    {
        #region Fields

        /// <summary>
        /// Holds the latest gradient built by UpdateGradientLayer. Each call replaces it with a new
        /// drawable, and Dispose releases whichever one it holds last.
        /// </summary>
        private Android.Graphics.Drawables.GradientDrawable gradientLayer;

        #endregion

        #region Properties

        /// <summary>
        /// Null when the rendered element is a plain Button rather than a CustomButton, so each
        /// builder checks it before reading custom properties.
        /// </summary>
        private CustomButton TypedElement => Element as CustomButton;

        #endregion

        #region Constructor

        public CustomButtonRenderer(Android.Content.Context context) : base(context)
        {
        }

        #endregion

        #region Methods

        protected override void Dispose(bool disposing)
        {
            // Only the managed disposal path releases the gradient; the finalizer path (disposing
            // false) goes straight to the base.
            if (disposing)
            {
                gradientLayer?.Dispose();
            }

            base.Dispose(disposing);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);

            // The native Control exists only after the base call has created it; without an
            // element or a control there is nothing to style.
            if (e.NewElement is null || Control is null)
            {
                return;
            }

            // The solid background is set first. When no gradient colors are given,
            // UpdateGradientLayer's fallback just builds it again.
            SetBackgroundColor();
            UpdateGradientLayer();
            SetContentAlignment();
            SetTextColor();

            Control.SetAllCaps(false);

            // Adds one pixel to the bottom padding each time a new element arrives, on top of the
            // padding the base renderer set.
            Control.SetPadding(Control.PaddingLeft, Control.PaddingTop, Control.PaddingRight, Control.PaddingBottom + 1);

            // On API levels above 21 the state list animator, which animates elevation on press,
            // is removed; on older levels the resting elevation is set to zero.
            if ((int)Android.OS.Build.VERSION.SdkInt > 21)
            {
                Control.StateListAnimator = null;
            }
            else
            {
                Control.Elevation = 0f;
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            // Background, border color, border width and corner radius all feed the same solid
            // drawable, so any of them rebuilds it whole. The gradient layer keeps its own corner
            // radius until a gradient property changes.
            if (e.PropertyName.Equals(VisualElement.BackgroundColorProperty.PropertyName)
                || e.PropertyName.Equals(Button.BorderColorProperty.PropertyName)
                || e.PropertyName.Equals(Button.BorderWidthProperty.PropertyName)
                || e.PropertyName.Equals(Button.CornerRadiusProperty.PropertyName))
            {
                SetBackgroundColor();
            }
            else if (e.PropertyName.Equals(CustomButton.HorizontalContentAlignmentProperty.PropertyName)
                     || e.PropertyName.Equals(CustomButton.VerticalContentAlignmentProperty.PropertyName))
            {
                SetContentAlignment();
            }
            else if (e.PropertyName.Equals(Button.TextColorProperty.PropertyName))
            {
                SetTextColor();
            }
            else if (e.PropertyName.Equals(CustomButton.GradientStartColorProperty.PropertyName)
                     || e.PropertyName.Equals(CustomButton.GradientEndColorProperty.PropertyName)
                     || e.PropertyName.Equals(CustomButton.GradientDirectionProperty.PropertyName))
            {
                UpdateGradientLayer();
            }
        }

        #region Sets

        private void SetBackgroundColor()
        {
            if (TypedElement is null)
            {
                return;
            }

            // Each call builds a fresh drawable, so no stroke or radius from an earlier call
            // survives. ToPixels turns device-independent units into pixels: BorderWidth 1 and
            // CornerRadius 8 at density 3 give a 3 px stroke and a 24 px radius.
            var drawable = new Android.Graphics.Drawables.GradientDrawable();

            drawable.SetColor(TypedElement.BackgroundColor.ToAndroid());
            drawable.SetStroke((int)Context.ToPixels(TypedElement.BorderWidth), TypedElement.BorderColor.ToAndroid());
            drawable.SetCornerRadius((float)Context.ToPixels(TypedElement.CornerRadius));

            var states = new Android.Graphics.Drawables.StateListDrawable();

            // An empty state set matches every state, so the button shows this one drawable
            // whether pressed, focused or disabled.
            states.AddState(new int[0], drawable);

            Control.SetBackground(states);
        }

        private void SetContentAlignment()
        {
            // Content is centered on both axes unless the element asks for Start or End; Center
            // and any other value keep the default.
            var horizontalAlignment = Android.Views.GravityFlags.CenterHorizontal;
            var verticalAlignment = Android.Views.GravityFlags.CenterVertical;

            if (TypedElement is not null)
            {
                switch (TypedElement.HorizontalContentAlignment)
                {
                    case TextAlignment.Start:
                        horizontalAlignment = Android.Views.GravityFlags.Start;
                        break;
                    case TextAlignment.End:
                        horizontalAlignment = Android.Views.GravityFlags.End;
                        break;
                }

                // Vertically, Start maps to Top and End maps to Bottom. For example, horizontal
                // Start with vertical End gives Bottom | Start.
                switch (TypedElement.VerticalContentAlignment)
                {
                    case TextAlignment.Start:
                        verticalAlignment = Android.Views.GravityFlags.Top;
                        break;
                    case TextAlignment.End:
                        verticalAlignment = Android.Views.GravityFlags.Bottom;
                        break;
                }
            }

            Control.Gravity = verticalAlignment | horizontalAlignment;
        }

        private void SetTextColor()
        {
            if (TypedElement is not null)
            {
                // When TextColor is Default, the pressed and disabled entries use Color.Default
                // converted as is, not a faded copy.
                var textColorDefault = TypedElement.TextColor.Equals(Color.Default);

                // Android picks the first matching entry: pressed, then not enabled (the negated
                // attribute), then the empty set that matches everything. With opaque red text,
                // pressed and disabled text is red at 0.3 alpha and normal text is full red.
                var textColorStates = new Android.Content.Res.ColorStateList
                (
                    new[]
                    {
                        new[] { Android.Resource.Attribute.StatePressed },
                        new[] { -Android.Resource.Attribute.StateEnabled },
                        new int[] { }
                    },
                    new int[]
                    {
                        textColorDefault ? Color.Default.ToAndroid() : TypedElement.TextColor.MultiplyAlpha(0.3).ToAndroid(),
                        textColorDefault ? Color.Default.ToAndroid() : TypedElement.TextColor.MultiplyAlpha(0.3).ToAndroid(),
                        TypedElement.TextColor.ToAndroid()
                    }
                );

                Control.SetTextColor(textColorStates);
            }
        }

        private void UpdateGradientLayer()
        {
            // Both gradient colors are required; if either is missing the method falls back to the
            // solid background.
            if (TypedElement is null || !TypedElement.GradientStartColor.HasValue || !TypedElement.GradientEndColor.HasValue)
            {
                SetBackgroundColor();
                return;
            }

            // Left-to-right is the default for any direction not matched below. Each named
            // direction maps to the matching Android orientation, e.g. BottomLeftToTopRight to
            // BlTr.
            var orientation = Android.Graphics.Drawables.GradientDrawable.Orientation.LeftRight;
            var colors = new int[] { TypedElement.GradientStartColor.Value.ToAndroid(), TypedElement.GradientEndColor.Value.ToAndroid() };

            switch (TypedElement.GradientDirection)
            {
                case Calvovo.Mobile.IServices.Common.Views.Controls.GradientOrientation.BottomLeftToTopRight:
                    orientation = Android.Graphics.Drawables.GradientDrawable.Orientation.BlTr;
                    break;
                case Calvovo.Mobile.IServices.Common.Views.Controls.GradientOrientation.BottomToTop:
                    orientation = Android.Graphics.Drawables.GradientDrawable.Orientation.BottomTop;
                    break;
                case Calvovo.Mobile.IServices.Common.Views.Controls.GradientOrientation.BottomRightToTopLeft:
                    orientation = Android.Graphics.Drawables.GradientDrawable.Orientation.BrTl;
                    break;
                case Calvovo.Mobile.IServices.Common.Views.Controls.GradientOrientation.LeftToRight:
                    orientation = Android.Graphics.Drawables.GradientDrawable.Orientation.LeftRight;
                    break;
                case Calvovo.Mobile.IServices.Common.Views.Controls.GradientOrientation.RightToLeft:
                    orientation = Android.Graphics.Drawables.GradientDrawable.Orientation.RightLeft;
                    break;
                case Calvovo.Mobile.IServices.Common.Views.Controls.GradientOrientation.TopLeftToBottomRight:
                    orientation = Android.Graphics.Drawables.GradientDrawable.Orientation.TlBr;
                    break;
                case Calvovo.Mobile.IServices.Common.Views.Controls.GradientOrientation.TopToBottom:
                    orientation = Android.Graphics.Drawables.GradientDrawable.Orientation.TopBottom;
                    break;
                case Calvovo.Mobile.IServices.Common.Views.Controls.GradientOrientation.TopRightToBottomLeft:
                    orientation = Android.Graphics.Drawables.GradientDrawable.Orientation.TrBl;
                    break;
            }

            // The start color comes first in the array, so it sits on the orientation's origin
            // side. The radius is converted to pixels the same way as the solid layer's radius.
            gradientLayer = new Android.Graphics.Drawables.GradientDrawable(orientation, colors);
            gradientLayer.SetCornerRadius(Context.ToPixels(TypedElement.CornerRadius));

            // Set on the renderer view that hosts Control rather than on Control itself, so it
            // does not replace the drawable from SetBackgroundColor.
            this.SetBackground(gradientLayer);
        }

        #endregion

        #endregion
    }
}
