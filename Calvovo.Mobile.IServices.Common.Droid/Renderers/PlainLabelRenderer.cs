/*
 * Removes the label text view's padding and background and gives the Forms PlainLabel a delegate
 * that measures how tall its current text would be at a given width.
 */
using Android.Content;
using Android.Graphics;
using Calvovo.Mobile.IServices.Common.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ALayout = Android.Text.Layout;
using AStaticLayout = Android.Text.StaticLayout;
using ATextPaint = Android.Text.TextPaint;

namespace Calvovo.Mobile.IServices.Common.Droid.Renderers
{
    public sealed class PlainLabelRenderer : LabelRenderer
    {
        /// <summary>
        /// Reused for every measurement; it is created on attach, so MeasureTextHeight needs an
        /// attached element with a native control.
        /// </summary>
        private ATextPaint textPaint;

        public PlainLabelRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Label> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement != null)
            {
                if (Control != null)
                {
                    Control.SetPadding(0, 0, 0, 0);
                    Control.SetIncludeFontPadding(false);
                    Control.SetBackground(null);

                    textPaint = new ATextPaint();
                    var mle = e.NewElement as PlainLabel;
                    mle.MeasureTextHeight = MeasureTextHeight;
                }
            }
        }

        /// <summary>
        /// Copies the text view's size and typeface into the paint and lays the text out with a
        /// StaticLayout. It uses spacing multiplier 1, extra 0 and no font padding, to match the
        /// padding removed above, and returns the height in pixels. A maxWidth of 200.7 is
        /// truncated to 200.
        /// </summary>
        public int MeasureTextHeight(double maxWidth)
        {
            textPaint.AntiAlias = true;
            textPaint.TextSize = Control.TextSize;
            textPaint.SetTypeface(Control.Typeface);

            var align = ALayout.Alignment.AlignNormal;
            var spacingMultiplier = 1;
            var spacingAddition = 0;
            var includepad = false;
            var staticLayout = new AStaticLayout(Control.Text, textPaint, (int)maxWidth, align, spacingMultiplier, spacingAddition, includepad);
            return staticLayout.Height;
        }
    }
}
