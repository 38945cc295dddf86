/*
 * Adds a thin rectangular outline in the CustomFrame's BorderColor on top of whatever the base
 * frame renderer draws; plain Frames get no outline because TypedElement is null for them.
 */
using Android.Content;
using Android.Graphics;
using Calvovo.Mobile.App.Customer.Droid.Renderers;
using Calvovo.Mobile.App.Customer.Views.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomFrame), typeof(CustomFrameRenderer))]
namespace Calvovo.Mobile.App.Customer.Droid.Renderers
{
    public class CustomFrameRenderer : FrameRenderer
    {
        #region Properties
        private CustomFrame TypedElement => Element as CustomFrame;
        #endregion

        #region Constructor
        public CustomFrameRenderer(Context context) : base(context){}
        #endregion

        public override void Draw(Canvas canvas)
        {
            // Drawing after the base puts the outline over the frame's children.
            base.Draw(canvas);

            if (TypedElement != null)
            {
                // The rectangle is inset 2 px and stroked 2 px wide, and Android centers a stroke
                // on its edge. On a 200 × 100 canvas it spans (2,2)–(198,98) and covers 1–3 px in
                // from each side. Paint and Rect are disposed after every draw.
                using (var paint = new Paint())
                using (var rectangle = new Rect(2, 2, canvas.Width - 2, canvas.Height - 2))
                {
                    paint.SetStyle(Paint.Style.Stroke);
                    paint.Color = TypedElement.BorderColor.ToAndroid();
                    paint.StrokeWidth = 2;
                    canvas.DrawRect(rectangle, paint);
                }
            }
        }

        #region Methods
        #region Override
        protected override void OnElementChanged(ElementChangedEventArgs<Frame> e)
        {
            base.OnElementChanged(e);
        }
        #endregion

        #endregion
    }
}
